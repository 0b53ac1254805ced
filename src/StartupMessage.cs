/// <summary>
/// What the server says at start: an error that stops the game, or none.
/// </summary>
internal sealed class StartupMessage
{
    private readonly string _error;

    public StartupMessage(string error)
    {
        _error = error;
    }

    public bool HasError()
    {
        return !string.IsNullOrEmpty(_error);
    }

    public string GetError()
    {
        return _error;
    }
}
