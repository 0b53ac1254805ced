/// <summary>
/// Holds one IsEnabled flag, which is true for new instances.
/// </summary>
internal sealed class RotationState
{
    public bool IsEnabled = true;
}
