/// <summary>
/// The kind of the value model that holds any object as it is given.
/// </summary>
internal sealed class ObjectValue : PlainValue<object>
{
    public object pbg()
    {
        return value;
    }

    public override void SetBoxedValue(object boxed)
    {
        value = boxed;
    }

    public override ValueKind GetValueKind()
    {
        return ValueKind.Object;
    }
}
