/// <summary>
/// Tells the server that a shot left a weapon, so the other players' clients show it.
/// </summary>
internal sealed class FireEffectCommand : SendEventCommand<FireEffectData>
{
    public FireEffectCommand() : base(NetworkEvents.NetworkEvent.FireEffect)
    {
    }
}
