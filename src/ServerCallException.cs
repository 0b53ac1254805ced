using System;

/// <summary>
/// The server turned a call down; the message is the server's.
/// </summary>
internal sealed class ServerCallException : Exception
{
    public ServerCallException(string message) : base(message)
    {
    }
}
