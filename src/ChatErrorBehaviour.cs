/// <summary>
/// Holds a keyed error text and state, read back as a chat reason code.
/// </summary>
internal sealed class ChatErrorBehaviour : ShortStateService
{
    public ChatErrorBehaviour(string key, string text, int state) : base(key, text, state)
    {
    }

    public ChatReasonCode GetReasonCode()
    {
        // The enum cast passes undefined numeric values through without checking.
        return (ChatReasonCode)GetStateValue();
    }
}
