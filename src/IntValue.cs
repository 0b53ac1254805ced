/// <summary>
/// The int kind of the value model.
/// </summary>
internal sealed class IntValue : PlainValue<int>
{
    public int GetIntValue()
    {
        return value;
    }

    public override ValueKind GetValueKind()
    {
        return ValueKind.Int;
    }
}
