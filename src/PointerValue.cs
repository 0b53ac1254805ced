using System;

internal sealed class PointerValue : CloneableValue
{
	private IntPtr pointer;

	public override object GetBoxedValue()
	{
		return GetPointer();
	}

	public override void SetBoxedValue(object value)
	{
		SetPointer((IntPtr)value);
	}

	public override ValueKind GetValueKind()
	{
		return ValueKind.GDCPointer;
	}

	public override CloneableValue Clone()
	{
		PointerValue obj = new PointerValue();
		obj.SetPointer(pointer);
		obj.SetName(GetName());
		return obj;
	}

	/// <summary>
	/// Copies the other value's ldj() state, then converts its payload into a pointer. Each case
	/// casts to a fixed concrete type, and an unlisted kind throws ArgumentOutOfRangeException.
	/// </summary>
	public override CloneableValue CopyFrom(CloneableValue a)
	{
		SetName(a.GetName());
		switch (a.GetValueKind())
		{
		case ValueKind.GDCPointer:
			SetPointer(((PointerValue)a).GetPointer());
			break;
		case ValueKind.SByte:
			SetPointer((IntPtr)(int)((SByteValue)a).GetSByteValue());
			break;
		case ValueKind.Short:
			SetPointer((IntPtr)(int)((ShortValue)a).GetShortValue());
			break;
		case ValueKind.Int:
			SetPointer((IntPtr)((IntValue)a).GetIntValue());
			break;
		case ValueKind.UShort:
			SetPointer((IntPtr)(int)((UShortValue)a).GetUShortValue());
			break;
		case ValueKind.Long:
			SetPointer((IntPtr)(int)((LongValue)a).GetLongValue());
			break;
		case ValueKind.ULong:
			SetPointer((IntPtr)(long)((ULongValue)a).GetULongValue());
			break;
		case ValueKind.UInt:
			SetPointer((IntPtr)((UIntValue)a).GetUIntValue());
			break;
		case ValueKind.Float:
			SetPointer((IntPtr)(long)((FloatValue)a).GetFloatValue());
			break;
		case ValueKind.String:
			SetPointer((IntPtr)((StringValue)a).GetParsedValue());
			break;
		case ValueKind.Double:
			SetPointer((IntPtr)(long)((DoubleValue)a).GetDoubleValue());
			break;
		case ValueKind.Object:
			// Converted through Convert.ToInt64, so the object must be convertible to a long.
			SetPointer(new IntPtr(Convert.ToInt64(((ObjectValue)a).pbg())));
			break;
		case ValueKind.Numeric:
			SetPointer((IntPtr)(long)((NumericValueComponent)a).GetValue());
			break;
		case ValueKind.DObject:
			SetPointer(((bbm)a).vlh());
			break;
		default:
			throw new ArgumentOutOfRangeException();
		}
		return this;
	}

	public IntPtr GetPointer()
	{
		return pointer;
	}

	public void SetPointer(IntPtr lp)
	{
		pointer = lp;
	}
}
