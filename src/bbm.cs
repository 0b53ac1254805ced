/// <summary>
/// The object-handle kind of the value model: a native handle to an object.
/// </summary>
internal sealed class bbm : PlainValue<System.IntPtr>
{
    public System.IntPtr vlh()
    {
        return value;
    }

    public override void SetBoxedValue(object boxed)
    {
        value = (System.IntPtr)boxed;
    }

    public override ValueKind GetValueKind()
    {
        return ValueKind.DObject;
    }
}
