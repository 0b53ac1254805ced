/// <summary>
/// An entry of the error window's log, made from the code of what it reports.
/// </summary>
internal class StandardErrorWindowLogEvent
{
    private readonly string _keyCode;

    public StandardErrorWindowLogEvent(string keyCode)
    {
        _keyCode = keyCode;
    }

    public virtual bool IsSelectable()
    {
        return true;
    }

    public string KeyCode()
    {
        return _keyCode;
    }
}
