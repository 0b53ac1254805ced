/*
 * Exception wrapping an inner exception whose reported stack trace starts with a decoded header
 * line.
 */
using System;

internal sealed class CoroutineException : Exception {
	public CoroutineException(string message, Exception inner) : base(message, inner) {}
	/// <summary>
	/// Two newlines leave a blank line between the header and the runtime's own trace.
	/// </summary>
	public override string StackTrace { get { return StringDecoder.GetString(-1602798594) + Environment.NewLine + Environment.NewLine + base.StackTrace; } }

	public override string ToString() {
		var l_string = new string[5];
		l_string[1] = Message;
		l_string[2] = Environment.NewLine;
		l_string[3] = Environment.NewLine;
		// This reads the overridden property, so ToString output also carries the header.
		l_string[4] = StackTrace;
		return string.Concat(l_string);
	}
}
