using System.Collections.Generic;

/// <summary>
/// The chat as the player sees it: the kinds of channel, and the lines the game itself writes into
/// the chat (notices, command replies), handed to the chat's listeners as system messages.
/// </summary>
internal sealed class ChatChannel
{
    internal enum ChannelType
    {
        Public,
        Mothership
    }

    private readonly List<IChatEventListener> _listeners = new List<IChatEventListener>();

    public void AddListener(IChatEventListener listener)
    {
        _listeners.Add(listener);
    }

    /// <summary>
    /// Shows a system message: no sender, live, from this client.
    /// </summary>
    public void swf(string text)
    {
        EntryDefinition entry = new EntryDefinition(text, 0, false, true, false, false, null, false, default(LabelKey), 0, true);
        foreach (IChatEventListener listener in _listeners.ToArray())
        {
            listener.OnMessageReceived(entry, this);
        }
    }
}
