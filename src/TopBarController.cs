using System;

/// <summary>
/// The garage's top bar: it opens and closes, and tells its listeners each time it does.
/// </summary>
internal sealed class TopBarController
{
    private Action _onOpened = delegate { };
    private Action _onClosed = delegate { };
    private bool _isOpen;

    public void AddOpenedListener(Action listener)
    {
        _onOpened += listener;
    }

    public void RemoveOpenedListener(Action listener)
    {
        _onOpened -= listener;
    }

    public void AddClosedListener(Action listener)
    {
        _onClosed += listener;
    }

    public void RemoveClosedListener(Action listener)
    {
        _onClosed -= listener;
    }

    public void Open()
    {
        if (_isOpen)
            return;
        _isOpen = true;
        _onOpened();
    }

    public void Close()
    {
        if (!_isOpen)
            return;
        _isOpen = false;
        _onClosed();
    }
}
