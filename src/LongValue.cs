/// <summary>
/// The long kind of the value model.
/// </summary>
internal sealed class LongValue : PlainValue<long>
{
    public long GetLongValue()
    {
        return value;
    }

    public override ValueKind GetValueKind()
    {
        return ValueKind.Long;
    }
}
