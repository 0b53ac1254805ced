/// <summary>
/// Holds a named double and converts other value kinds into it: CopyFrom first takes the other
/// value's name, then reads that value through the typed getter chosen by its ValueKind and widens
/// it to double. Clone makes a new instance carrying the same value and name.
/// </summary>
internal sealed class NumericValueComponent : CloneableValue
{
    private double value;

    public double GetValue()
    {
        return value;
    }

    public void SetValue(double newValue)
    {
        value = newValue;
    }

    public override object GetBoxedValue()
    {
        return GetValue();
    }

    public override void SetBoxedValue(object boxed)
    {
        SetValue(System.Convert.ToDouble(boxed));
    }

    public override CloneableValue Clone()
    {
        NumericValueComponent copy = new NumericValueComponent();
        copy.SetValue(value);
        copy.SetName(GetName());
        return copy;
    }

    public override ValueKind GetValueKind()
    {
        return ValueKind.Numeric;
    }

    public override CloneableValue CopyFrom(CloneableValue other)
    {
        // The name is copied before the switch, so an unknown kind throws with the name already
        // changed and the value left as it was.
        SetName(other.GetName());
        switch (other.GetValueKind())
        {
            case ValueKind.Numeric:
                // Each cast relies on GetValueKind matching the concrete class; a mismatch throws
                // InvalidCastException.
                SetValue(((NumericValueComponent)other).GetValue());
                break;
            case ValueKind.Double:
                SetValue(((DoubleValue)other).GetDoubleValue());
                break;
            case ValueKind.SByte:
                SetValue(((SByteValue)other).GetSByteValue());
                break;
            case ValueKind.Short:
                SetValue(((ShortValue)other).GetShortValue());
                break;
            case ValueKind.Int:
                SetValue(((IntValue)other).GetIntValue());
                break;
            case ValueKind.UInt:
                SetValue(((UIntValue)other).GetUIntValue());
                break;
            case ValueKind.UShort:
                SetValue(((UShortValue)other).GetUShortValue());
                break;
            case ValueKind.Long:
                // Long and ulong values above 2^53 lose precision; for example, 9007199254740993
                // becomes 9007199254740992.
                SetValue(((LongValue)other).GetLongValue());
                break;
            case ValueKind.ULong:
                SetValue(((ULongValue)other).GetULongValue());
                break;
            case ValueKind.Float:
                SetValue(((FloatValue)other).GetFloatValue());
                break;
            case ValueKind.String:
                // String values go through their own parsed value, which is then cast to double.
                SetValue((double)((StringValue)other).GetParsedValue());
                break;
            default:
                throw new System.ArgumentOutOfRangeException();
        }
        // Returns this so the call can be chained.
        return this;
    }
}
