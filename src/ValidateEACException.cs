using System;

/// <summary>
/// The anti-cheat check of the session failed; the message is the server's.
/// </summary>
internal sealed class ValidateEACException : Exception
{
    public ValidateEACException(string message) : base(message)
    {
    }
}
