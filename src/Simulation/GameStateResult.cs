namespace Simulation
{
    /// <summary>
    /// How the battle ended for this client.
    /// </summary>
    internal enum GameStateResult
    {
        Won,
        Lost,
        Quit
    }
}
