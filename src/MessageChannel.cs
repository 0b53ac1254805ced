/*
 * Stores messages for one named chat channel and forwards each one to a single optional listener.
 * The constructor registers the channel with the peer under its name. Incoming messages arrive
 * through OnMessageReceived and then go to Receive.
 */
using System.Collections.Generic;
using Svelto.DataStructures;

internal sealed class MessageChannel : IChatEventListener
{
    private const int MaxStoredMessages = 30;

    private string channelName;
    private IChatView peer;
    /// <summary>
    /// A weak reference, so the channel does not keep its listener alive.
    /// </summary>
    private WeakReference<IChatEventListener> listener;
    private ChatChannel.ChannelType owner;
    private Queue<bek> messages = new Queue<bek>();

    public MessageChannel(IChatView peer, string channelName, ChatChannel.ChannelType owner)
    {
        this.peer = peer;
        this.channelName = channelName;
        SetOwner(owner);
        this.peer.AddListener(channelName, this);
    }

    internal ChatChannel.ChannelType GetOwner()
    {
        return owner;
    }

    private void SetOwner(ChatChannel.ChannelType value)
    {
        owner = value;
    }

    public void Receive(bek message)
    {
        messages.Enqueue(message);
        // The queue is trimmed once it passes the limit, so at most 30 messages are kept.
        if (messages.Count > MaxStoredMessages)
        {
            messages.Dequeue();
        }
        if (listener != null)
        {
            // A listener that has been garbage collected is skipped silently.
            IChatEventListener target = listener.Target;
            if (target != null)
            {
                target.OnMessageReceived(message, this);
            }
        }
    }

    public void Disconnect()
    {
        if (peer != null)
        {
            peer.RemoveListener(channelName);
        }
    }

    /// <summary>
    /// Returns a copy, oldest first.
    /// </summary>
    public List<bek> GetRecentMessages()
    {
        return new List<bek>(messages);
    }

    public void OnMessageReceived(bek message, object sender)
    {
        Receive(message);
    }

    public void RemoveListener(IChatEventListener channelListener)
    {
        // The argument is ignored, and whichever listener is set gets cleared.
        listener = null;
    }

    public void AddListener(IChatEventListener channelListener)
    {
        listener = new WeakReference<IChatEventListener>(channelListener);
    }
}
