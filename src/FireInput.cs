/// <summary>
/// A weapon's trigger as the weapon reads it each frame: held down, and whether a shot left the
/// weapon this frame.
/// </summary>
internal sealed class FireInput
{
    public bool held;
    public bool fired;

    public bool IsFiring()
    {
        return held;
    }

    public bool HasJustFired()
    {
        return fired;
    }
}
