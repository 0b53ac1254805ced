/// <summary>
/// The byte kind of the value model.
/// </summary>
internal sealed class ByteValue : PlainValue<byte>
{
    public byte pqq()
    {
        return value;
    }

    public override ValueKind GetValueKind()
    {
        return ValueKind.Byte;
    }
}
