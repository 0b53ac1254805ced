/// <summary>
/// An action that is on while its key is held: Set turns it on, Unset off.
/// </summary>
internal sealed class ActionPresenter
{
    private bool _set;

    public void Set()
    {
        _set = true;
    }

    public void Unset()
    {
        _set = false;
    }

    public bool IsSet()
    {
        return _set;
    }
}
