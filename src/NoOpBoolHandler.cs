using UnityEngine;

#region Helpers

/// <summary>
/// Bool listener that ignores every change, for use where a handler is required but no reaction is
/// wanted.
/// </summary>
internal sealed class NoOpBoolHandler: cdd
{
    public NoOpBoolHandler()
    {
    }

    public void OnBoolChanged(bool value)
    {
    }
}

#endregion Helpers
