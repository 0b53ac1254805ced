/// <summary>
/// A message one player sent to this player alone.
/// </summary>
internal sealed class PrivateChatEntry : bek
{
    public readonly string sender;

    public PrivateChatEntry(string message, string sender) : base(message)
    {
        this.sender = sender;
    }
}
