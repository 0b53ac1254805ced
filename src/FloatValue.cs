/// <summary>
/// The float kind of the value model.
/// </summary>
internal sealed class FloatValue : PlainValue<float>
{
    public float GetFloatValue()
    {
        return value;
    }

    public override ValueKind GetValueKind()
    {
        return ValueKind.Float;
    }
}
