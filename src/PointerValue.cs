using System;

internal sealed class PointerValue : CloneableValue
{
	private IntPtr pointer;

	public override object GetValue()
	{
		return GetPointer();
	}

	public override void SetValue(object value)
	{
		SetPointer((IntPtr)value);
	}

	public override ValueKind GetValueType()
	{
		return ValueKind.GDCPointer;
	}

	public override CloneableValue Clone()
	{
		PointerValue obj = new PointerValue();
		obj.SetPointer(pointer);
		obj.ldk(ldj());
		return obj;
	}

	/// <summary>
	/// Copies the other value's ldj() state, then converts its payload into a pointer. Each case
	/// casts to a fixed concrete type, and an unlisted kind throws ArgumentOutOfRangeException.
	/// </summary>
	public override CloneableValue CopyFrom(CloneableValue a)
	{
		ldk(a.ldj());
		switch (a.GetValueType())
		{
		case ValueKind.GDCPointer:
			SetPointer(((PointerValue)a).GetPointer());
			break;
		case ValueKind.Int:
			SetPointer((IntPtr)(int)((SByteValue)a).siv());
			break;
		case ValueKind.UInt:
			SetPointer((IntPtr)(int)((ShortValue)a).GetShortValue());
			break;
		case ValueKind.String:
			SetPointer((IntPtr)((IntValue)a).sel());
			break;
		case ValueKind.Bool:
			SetPointer((IntPtr)(int)((UShortValue)a).nwi());
			break;
		case ValueKind.Float:
			SetPointer((IntPtr)(int)((LongValue)a).qbz());
			break;
		case ValueKind.Long:
			SetPointer((IntPtr)(long)((ULongValue)a).isg());
			break;
		case ValueKind.ByteArray:
			SetPointer((IntPtr)((UIntValue)a).vlw());
			break;
		case ValueKind.ULong:
			SetPointer((IntPtr)(long)((FloatValue)a).zjx());
			break;
		case ValueKind.Double:
			SetPointer((IntPtr)((StringValue)a).mks());
			break;
		case ValueKind.Byte:
			SetPointer((IntPtr)(long)((DoubleValue)a).rlk());
			break;
		case ValueKind.Date:
			// Converted through Convert.ToInt64, so the object must be convertible to a long.
			SetPointer(new IntPtr(Convert.ToInt64(((ObjectValue)a).pbg())));
			break;
		case ValueKind.Null:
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
