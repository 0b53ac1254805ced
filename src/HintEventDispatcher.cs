using System;

/// <summary>
/// Hint events announced by other parts of the game, handed to the hint listeners.
/// </summary>
internal sealed class HintEventDispatcher
{
    private Action<HintType> _onHint = delegate { };

    public void AddHintListener(Action<HintType> listener)
    {
        _onHint += listener;
    }

    public void DispatchHint(HintType hintType)
    {
        _onHint(hintType);
    }
}
