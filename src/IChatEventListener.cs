/// <summary>
/// Hears the chat entries of a channel; the sender is what handed the entry on.
/// </summary>
internal interface IChatEventListener
{
    void OnMessageReceived(bek message, object sender);
}
