using System;

internal sealed class FrameworkException : System.Exception {
	/// <summary>
	/// A fixed prefix from the string table goes before the caller's message.
	/// </summary>
	public FrameworkException(string message) : base(StringDecoder.GetString(-1602788471) + message) {
	}
}
