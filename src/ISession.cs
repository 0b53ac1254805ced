/// <summary>
/// A session with the lobby server: its events reach the listeners added to it until it is closed.
/// </summary>
internal interface ISession
{
    void Close();
}
