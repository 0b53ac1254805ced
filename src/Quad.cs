using System;

/// <summary>
/// Holds four ints; the constructor takes them in First, Second, Third, Fourth order whatever order
/// the fields are declared in.
/// </summary>
internal sealed class Quad : ICloneable
{
	public Quad(int first, int second, int third, int fourth)
	{
		this.First = first;
		this.Third = third;
		this.Fourth = fourth;
		this.Second = second;
	}

	/// <summary>
	/// Fields are value types, so the clone shares no state with the original.
	/// </summary>
	public object Clone()
	{
		return new Quad(this.First, this.Second, this.Third, this.Fourth);
	}
	
	public int First;
	public int Third;
	public int Second;
	public int Fourth;
}
