/// <summary>
/// A value that reads and writes a slot owned by something else rather than holding its own.
/// </summary>
internal abstract class MemberAccessor : CloneableValue
{
    private object hv;

    public object hvr()
    {
        return hv;
    }

    public void hvs(object value)
    {
        hv = value;
    }

    /// <summary>
    /// Whether the other accessor points at the same slot.
    /// </summary>
    public abstract bool __n10e6a1efad45bfee1b315947(MemberAccessor other);
}
