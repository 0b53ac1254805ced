using System;

/// <summary>
/// An error whose message is already in the player's language.
/// </summary>
internal sealed class LocalizedException : Exception
{
    public LocalizedException(string message) : base(message)
    {
    }
}
