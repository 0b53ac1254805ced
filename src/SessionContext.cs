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

    /// <summary>
    /// Set by the session's start; the chat peer is named after it.
    /// </summary>
    public void SetDataCenter(string dataCenter)
    {
        _dataCenter = dataCenter;
    }
}
