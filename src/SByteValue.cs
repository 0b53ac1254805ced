/// <summary>
/// The sbyte kind of the value model.
/// </summary>
internal sealed class SByteValue : PlainValue<sbyte>
{
    public sbyte GetSByteValue()
    {
        return value;
    }

    public override ValueKind GetValueKind()
    {
        return ValueKind.SByte;
    }
}
