/// <summary>
/// One tutorial hint: it shows after one event, stays shown until the event it asks the player
/// for, and, with a pause event, hides at that event until its show event comes again.
/// </summary>
internal sealed class Hint
{
    public readonly int Id;
    public readonly HintType ShowAfterEvent;
    public readonly HintType DisplayUntilEvent;
    /// <summary>
    /// Null for a hint that never pauses.
    /// </summary>
    public readonly HintType? PauseAfterEvent;

    public Hint(int id, HintType showAfterEvent, HintType displayUntilEvent, HintType? pauseAfterEvent)
    {
        Id = id;
        ShowAfterEvent = showAfterEvent;
        DisplayUntilEvent = displayUntilEvent;
        PauseAfterEvent = pauseAfterEvent;
    }

    /// <summary>
    /// Whether the hint is shown now.
    /// </summary>
    public bool IsActive { get; internal set; }

    /// <summary>
    /// Whether the hint waits on the event in any way: to show, to end or to pause.
    /// </summary>
    public bool IsOfType(HintType type)
    {
        return ShowAfterEvent == type || DisplayUntilEvent == type || PauseAfterEvent == type;
    }
}
