/// <summary>
/// The control flags sent with an input sample.
/// </summary>
internal sealed class nh
{
    public bool IsMirrored;
}
