/// <summary>
/// A value kind that holds one plain value of type T: set through System.Convert, and copied from
/// any other kind through its boxed value.
/// </summary>
internal abstract class PlainValue<T> : CloneableValue
{
    protected T value;

    public override object GetBoxedValue()
    {
        return value;
    }

    public override void SetBoxedValue(object boxed)
    {
        value = (T)System.Convert.ChangeType(boxed, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
    }

    public override CloneableValue Clone()
    {
        return (CloneableValue)MemberwiseClone();
    }

    public override CloneableValue CopyFrom(CloneableValue other)
    {
        SetName(other.GetName());
        SetBoxedValue(other.GetBoxedValue());
        return this;
    }
}
