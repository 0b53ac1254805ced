/// <summary>
/// A crosshair view: the weapon state it shows, pushed to it by the weapon target tracker (the
/// heat level, whether the state just changed, and the state).
/// </summary>
internal abstract class CrosshairViewBase
{
    protected float heatLevel;
    protected bool stateChanged;
    protected bool state;

    internal void gnq(float level)
    {
        heatLevel = level;
    }

    internal void gnr(bool changed)
    {
        stateChanged = changed;
    }

    internal void gnt(bool newState)
    {
        state = newState;
    }
}
