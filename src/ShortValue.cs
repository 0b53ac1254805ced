/// <summary>
/// Stores a single short and converts other values into it, either from a boxed object through
/// SetBoxedValue or from another CloneableValue through CopyFrom, which picks a conversion by the
/// source's ValueKind. Most numeric sources are narrowed with explicit casts, while object, string
/// and unmatched boxed inputs go through Convert.ToInt16. The two routes differ on out-of-range
/// input.
/// </summary>
sealed class ShortValue : CloneableValue
{
    public ShortValue()
    {
    }

    public short GetShortValue()
    {
        return value;
    }

    public void SetShortValue(short newValue)
    {
        value = newValue;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override object GetBoxedValue()
    {
        return GetShortValue();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetBoxedValue(object value)
    {
        // In the default unchecked context, these casts keep the low 16 bits: int 70000 becomes
        // 4464 (70000 - 65536), and ushort 65535 becomes -1. Float and double are truncated toward
        // zero, so 3.9 becomes 3.
        if (value is int)
        {
            SetShortValue((short)(int)value);
            return;
        }
        if (value is long)
        {
            SetShortValue((short)(long)value);
            return;
        }
        if (value is ushort)
        {
            SetShortValue((short)(ushort)value);
            return;
        }
        if (value is uint)
        {
            SetShortValue((short)(uint)value);
            return;
        }
        if (value is ulong)
        {
            SetShortValue((short)(ulong)value);
            return;
        }
        if (value is float)
        {
            SetShortValue((short)(float)value);
            return;
        }
        if (value is double)
        {
            SetShortValue((short)(double)value);
            return;
        }
        // Boxed short, byte, sbyte, decimal, string and other types end up here. Convert.ToInt16
        // throws OverflowException when out of range, rounds a decimal to the nearest even
        // integer, parses a string and returns 0 for null.
        SetShortValue(System.Convert.ToInt16(value));
    }

    /// <summary>
    /// The copy gets the same value and name in a new object, so later SetShortValue calls on
    /// either one leave the other unchanged.
    /// </summary>
    public override CloneableValue Clone()
    {
        ShortValue result = new ShortValue();
        result.SetShortValue(value);
        result.SetName(GetName());
        return result;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ValueKind GetValueKind()
    {
        return ValueKind.Short;
    }

    /// <summary>
    /// The name is copied before the switch, so an unsupported kind still overwrites the name
    /// before ArgumentOutOfRangeException is thrown.
    /// </summary>
    public override CloneableValue CopyFrom(CloneableValue orig)
    {
        SetName(orig.GetName());
        ValueKind kind;
        kind = orig.GetValueKind();
        switch (kind)
        {
            case ValueKind.Byte:
                {
                    // Convert.ToByte yields 0 to 255 or throws OverflowException, and any byte
                    // fits in a short.
                    SetShortValue(System.Convert.ToByte(((ByteValue)orig).pqq()));
                    break;
                }
            case ValueKind.SByte:
                {
                    SetShortValue(((SByteValue)orig).GetSByteValue());
                    break;
                }
            case ValueKind.UShort:
                {
                    // Unlike the Object and String cases, these casts never throw and wrap
                    // instead: 40000 becomes -25536.
                    SetShortValue((short)((UShortValue)orig).GetUShortValue());
                    break;
                }
            case ValueKind.Short:
                {
                    SetShortValue(((ShortValue)orig).GetShortValue());
                    break;
                }
            case ValueKind.Int:
                {
                    SetShortValue((short)((IntValue)orig).GetIntValue());
                    break;
                }
            case ValueKind.UInt:
                {
                    SetShortValue((short)((UIntValue)orig).GetUIntValue());
                    break;
                }
            case ValueKind.Object:
                {
                    SetShortValue(System.Convert.ToInt16(((ObjectValue)orig).pbg()));
                    break;
                }
            case ValueKind.Long:
                {
                    SetShortValue((short)((LongValue)orig).GetLongValue());
                    break;
                }
            case ValueKind.ULong:
                {
                    SetShortValue((short)((ULongValue)orig).GetULongValue());
                    break;
                }
            case ValueKind.Float:
                {
                    SetShortValue((short)((FloatValue)orig).GetFloatValue());
                    break;
                }
            case ValueKind.Numeric:
                {
                    SetShortValue((short)((NumericValueComponent)orig).GetValue());
                    break;
                }
            case ValueKind.Double:
                {
                    SetShortValue((short)((DoubleValue)orig).GetDoubleValue());
                    break;
                }
            case ValueKind.GDCPointer:
                {
                    // The pointer is cast to int first, then narrowed to its low 16 bits.
                    SetShortValue((short)(int)((PointerValue)orig).GetPointer());
                    break;
                }
            case ValueKind.String:
                {
                    SetShortValue(System.Convert.ToInt16(((StringValue)orig).GetParsedValue()));
                    break;
                }
            default:
                {
                    throw new System.ArgumentOutOfRangeException();
                }
        }
        return this;
    }

    private short value;
}
