using System;
using UnityEngine;

internal sealed class InterpolationUtility
{
	public InterpolationUtility()
	{
	}

	/// <summary>
	/// The ratio is the absolute value over the range, clamped to 0..1, so negative values mirror
	/// positive ones. A range of zero is treated as one. For example, with value 3 and range 4, the
	/// ratio is 0.75, InverseLinear gives 0.25 and Square gives 0.5625.
	/// </summary>
	public static float EvaluateCurve(float value, float range, InterpollationCurve curve)
	{
		if (range == 0f)
		{
			range = 1f;
		}

		float ratio = Mathf.Clamp01(Mathf.Abs(value / range));
		InterpollationCurve selectedCurve = curve;

		switch (selectedCurve)
		{
			case InterpollationCurve.InverseLinear:
				return 1f - ratio;

			case InterpollationCurve.InverseSine:
				return (Mathf.Cos(ratio * (float)Math.PI) + 1f) * 0.5f;

			case InterpollationCurve.InverseSquare:
				return 1f - ratio * ratio;

			case InterpollationCurve.SharpInverseSquare:
				return FastSqrt(1f - ratio * ratio);

			case InterpollationCurve.Linear:
				return ratio;

			case InterpollationCurve.Square:
				return ratio * ratio;

			case InterpollationCurve.FastIncrease:
				return FastSqrt(1f - (ratio - 1f) * (ratio - 1f));

			default:
				return 0f;
		}
	}

	/// <summary>
	/// This is an approximate square root made by halving the float's exponent bits. For example, 4
	/// gives 2 exactly, while other inputs carry a small error. It expects a non-negative input,
	/// and zero is returned directly.
	/// </summary>
	private static float FastSqrt(float value)
	{
		if (value == 0f)
		{
			return 0f;
		}

		FloatIntUnion union;
		union.BitValue = 0;
		union.FloatValue = value;
		union.BitValue -= 1 << 23;
		union.BitValue >>= 1;
		union.BitValue += 1 << 29;

		return union.FloatValue;
	}

	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit)]
	private struct FloatIntUnion
	{
		[System.Runtime.InteropServices.FieldOffset(0)]
		public float FloatValue;
		[System.Runtime.InteropServices.FieldOffset(0)]
		public int BitValue;
	}
}
