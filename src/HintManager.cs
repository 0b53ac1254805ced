using System;
using Svelto.DataStructures;

/// <summary>
/// The tutorial hints still to do. The events the hint tracker registers move them on: a hint
/// waiting for its show event shows; a shown hint ends at its display-until event (it leaves the
/// list) or hides at its pause event. An event registered with a hint id reaches only that hint.
/// </summary>
internal sealed class HintManager
{
    private readonly FasterList<Hint> _hints = new FasterList<Hint>();

    public HintManager()
    {
        // One hint for each thing the player is taught, shown from the start until the player has
        // done it.
        foreach (HintType type in Enum.GetValues(typeof(HintType)))
        {
            if (type != HintType.Always && type != HintType.SelfShown)
                _hints.Add(new Hint(_hints.Count, HintType.Always, type, null));
        }
    }

    /// <summary>
    /// The hints not yet done, as they stand now: a copy, so an event registered while it is read
    /// changes the next copy only.
    /// </summary>
    public FasterList<Hint> HintList
    {
        get { return new FasterList<Hint>(_hints); }
    }

    /// <summary>
    /// Whether a hint still waits on the event.
    /// </summary>
    public bool WatchFor(HintType type)
    {
        for (int i = 0; i < _hints.Count; i++)
        {
            if (_hints[i].IsOfType(type))
                return true;
        }
        return false;
    }

    /// <summary>
    /// An event is complete once no hint waits on it any more.
    /// </summary>
    public bool IsEventComplete(HintType type)
    {
        return !WatchFor(type);
    }

    public void RegisterEvent(HintType type)
    {
        for (int i = _hints.Count - 1; i >= 0; i--)
            Apply(i, type);
    }

    public void RegisterEvent(HintType type, int hintId)
    {
        for (int i = _hints.Count - 1; i >= 0; i--)
        {
            if (_hints[i].Id == hintId)
                Apply(i, type);
        }
    }

    private void Apply(int index, HintType type)
    {
        Hint hint = _hints[index];
        if (!hint.IsActive)
        {
            if (hint.ShowAfterEvent == type)
                hint.IsActive = true;
        }
        else if (hint.DisplayUntilEvent == type)
            _hints.RemoveAt(index);
        else if (hint.PauseAfterEvent == type)
            hint.IsActive = false;
    }
}
