/// <summary>
/// Scales values by stored factors and truncates the results to uint. ScaleByRate gives
/// value*rate*rateFactor, and ComputeWithMinimum gives (value*offsetFactor+offset)*rate raised to
/// the minimum; for example, value 10, offsetFactor 1.5, offset 5 and rate 2 give 40, or 50 if the
/// minimum is 50. The Final variants use rate 1 and multiply by finalFactor afterwards, so
/// ComputeFinal can fall below the minimum.
/// </summary>
internal sealed class ScaledValueCalculator
{
	private uint _key;
	private double _doubleRateFactor;
	private double _offsetFactor;
	private double _rateFactor;
	private double _finalFactor;
	private uint _minimum;

	public ScaledValueCalculator(uint key, double doubleRateFactor, double offsetFactor, double rateFactor, double finalFactor, double unusedFactor, uint minimum)
	{
		_key = key;
		_doubleRateFactor = doubleRateFactor;
		_offsetFactor = offsetFactor;
		_rateFactor = rateFactor;
		_finalFactor = finalFactor;
		_minimum = minimum;
	}

	public uint GetKey()
	{
		return _key;
	}

	public uint ScaleByRate(uint value, float rate)
	{
		return (uint)((float)value * rate * _rateFactor);
	}

	public uint ScaleByDoubleRate(uint value, double rate)
	{
		return (uint)((float)value * _doubleRateFactor * rate);
	}

	public uint ComputeWithMinimum(uint value, uint offset, double rate)
	{
		uint result = (uint)(((float)value * _offsetFactor + offset) * rate);
		if (result < _minimum)
			result = _minimum;
		return result;
	}

	public uint ScaleFinal(uint value)
	{
		return (uint)((float)ScaleByDoubleRate(value, 1d) * _finalFactor);
	}

	public uint ComputeFinal(uint value, uint offset)
	{
		uint result = (uint)((float)ComputeWithMinimum(value, offset, 1d) * _finalFactor);
		return result;
	}
}
