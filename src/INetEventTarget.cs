/// <summary>
/// A rail gun controller as the remote rail state tells it that a teammate's rail started
/// charging.
/// </summary>
internal interface INetEventTarget
{
    void RestartCharging();
}
