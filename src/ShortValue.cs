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
        // The casts are unchecked and keep only the low 16 bits; an int of 70000 becomes 4464.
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
            // A float or double is truncated toward zero before it is narrowed.
            SetShortValue((short)(float)value);
            return;
        }
        if (value is double)
        {
            SetShortValue((short)(double)value);
            return;
        }
        // Any other type goes through Convert.ToInt16, which throws OverflowException when the
        // value is out of range.
        SetShortValue(System.Convert.ToInt16(value));
    }

    public override CloneableValue Clone()
    {
        ShortValue result = new ShortValue();
        result.SetShortValue(value);
        result.ldk(ldj());
        return result;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ValueKind Kind()
    {
        return ValueKind.Int16;
    }

    /// <summary>
    /// Picks the source accessor for each kind in this switch; an unlisted kind throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public override CloneableValue CopyFrom(CloneableValue orig)
    {
        ldk(orig.ldj());
        ValueKind kind;
        kind = orig.Kind();
        switch (kind)
        {
            case ValueKind.Boolean:
                {
                    SetShortValue(System.Convert.ToByte(((ByteValue)orig).pqq()));
                    break;
                }
            case ValueKind.Byte:
                {
                    SetShortValue(((SByteValue)orig).siv());
                    break;
                }
            case ValueKind.Char:
                {
                    SetShortValue(((UShortValue)orig).nwi());
                    break;
                }
            case ValueKind.Int16:
                {
                    SetShortValue(((ShortValue)orig).GetShortValue());
                    break;
                }
            case ValueKind.Int32:
                {
                    SetShortValue((short)((IntValue)orig).sel());
                    break;
                }
            case ValueKind.Int64:
                {
                    SetShortValue((short)((UIntValue)orig).vlw());
                    break;
                }
            case ValueKind.IntPtr:
                {
                    SetShortValue(System.Convert.ToInt16(((ObjectValue)orig).pbg()));
                    break;
                }
            case ValueKind.SByte:
                {
                    SetShortValue((short)((LongValue)orig).qbz());
                    break;
                }
            case ValueKind.Single:
                {
                    SetShortValue((short)((ULongValue)orig).isg());
                    break;
                }
            case ValueKind.Double:
                {
                    SetShortValue((short)((FloatValue)orig).zjx());
                    break;
                }
            case ValueKind.UInt16:
                {
                    SetShortValue((short)((NumericValueComponent)orig).GetValue());
                    break;
                }
            case ValueKind.UInt32:
                {
                    SetShortValue((short)((DoubleValue)orig).rlk());
                    break;
                }
            case ValueKind.UInt64:
                {
                    SetShortValue((short)(int)((PointerValue)orig).GetPointer());
                    break;
                }
            case ValueKind.UIntPtr:
                {
                    SetShortValue(System.Convert.ToInt16(((StringValue)orig).mks()));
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
