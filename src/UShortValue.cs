/// <summary>
/// The ushort kind of the value model.
/// </summary>
internal sealed class UShortValue : PlainValue<ushort>
{
    public ushort GetUShortValue()
    {
        return value;
    }

    public override ValueKind GetValueKind()
    {
        return ValueKind.UShort;
    }
}
