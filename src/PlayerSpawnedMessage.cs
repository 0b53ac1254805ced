/// <summary>
/// A player's machine is in the arena: the player's id and name, with the rules, the arena and the
/// machines' cube registry it was spawned into.
/// </summary>
internal sealed class PlayerSpawnedMessage
{
    public GameRules rules;
    public int clientId;
    public string id;
    public ArenaLayout layout;
    public FactoryRegistry registry;
}
