/// <summary>
/// The session's context; one instance.
/// </summary>
internal sealed class SessionContext
{
    private static SessionContext _instance;
    private string _dataCenter;

    private SessionContext()
    {
    }

    public static SessionContext GetInstance()
    {
        if (_instance == null)
        {
            _instance = new SessionContext();
        }
        return _instance;
    }

    /// <summary>
    /// Null until the session is given one.
    /// </summary>
    public string GetDataCenter()
    {
        return _dataCenter;
    }
}
