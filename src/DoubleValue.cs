/// <summary>
/// The double kind of the value model.
/// </summary>
internal sealed class DoubleValue : PlainValue<double>
{
    public double GetDoubleValue()
    {
        return value;
    }

    public override ValueKind GetValueKind()
    {
        return ValueKind.Double;
    }
}
