using System;

/// <summary>
/// A component an engine asks before it starts an action. It tells its listeners when what it
/// allows may have changed.
/// </summary>
internal abstract class EngineComponentBase
{
    public event Action StateChanged = delegate { };

    public virtual bool CanStart(ActionContext context)
    {
        return true;
    }

    protected void __n5105457982ce8f0fcb4131f7()
    {
        StateChanged();
    }
}
