/// <summary>
/// The ulong kind of the value model.
/// </summary>
internal sealed class ULongValue : PlainValue<ulong>
{
    public ulong GetULongValue()
    {
        return value;
    }

    public override ValueKind GetValueKind()
    {
        return ValueKind.ULong;
    }
}
