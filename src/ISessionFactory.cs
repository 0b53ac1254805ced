/// <summary>
/// Opens sessions with the lobby server.
/// </summary>
internal interface ISessionFactory
{
    ISession Create();
}
