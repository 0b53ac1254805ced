/// <summary>
/// The chat connection as a channel sees it: a channel registers under its id to hear the messages
/// sent to it, and unregisters when it closes.
/// </summary>
internal interface IChatView
{
    void AddListener(string id, IChatEventListener chatListener);
    void RemoveListener(string id);
}
