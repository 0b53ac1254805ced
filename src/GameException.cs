using System;

/// <summary>
/// Always carries the same fixed message.
/// </summary>
internal sealed class GameException : Exception
{
	public GameException() : base(StringDecoder.GetString(-1602788491))
	{
	}
}
