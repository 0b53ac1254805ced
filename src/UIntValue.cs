/// <summary>
/// The uint kind of the value model.
/// </summary>
internal sealed class UIntValue : PlainValue<uint>
{
    public uint GetUIntValue()
    {
        return value;
    }

    public override ValueKind GetValueKind()
    {
        return ValueKind.UInt;
    }
}
