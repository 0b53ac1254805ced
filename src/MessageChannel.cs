using System.Collections.Generic;
using Svelto.DataStructures;

/// <summary>
/// Stores the latest messages of one named channel and forwards each message to a listener held by
/// a weak reference.
/// </summary>
internal sealed class MessageChannel : ke
{
    private const int MaxStoredMessages = 30;

    private string channelName;
    private ali peer;
    private WeakReference<ke> listener;
    private ada.adb owner;
    private Queue<bek> messages = new Queue<bek>();

    public MessageChannel(ali peer, string channelName, ada.adb owner)
    {
        this.peer = peer;
        this.channelName = channelName;
        SetOwner(owner);
        this.peer.AddListener(channelName, this);
    }

    internal ada.adb GetOwner()
    {
        return owner;
    }

    private void SetOwner(ada.adb value)
    {
        owner = value;
    }

    public void Receive(bek message)
    {
        messages.Enqueue(message);
        // The queue is trimmed once it reaches the limit, so at most 29 messages are kept, not 30.
        if (messages.Count >= MaxStoredMessages)
        {
            messages.Dequeue();
        }
        if (listener != null)
        {
            // The reference is weak, so Target can be null once the listener has been collected.
            ke target = listener.Target;
            target.OnMessageReceived(message, this);
        }
    }

    public void Disconnect()
    {
        if (peer != null)
        {
            peer.RemoveListener(channelName);
        }
    }

    public List<bek> GetRecentMessages()
    {
        return new List<bek>(messages);
    }

    public void OnMessageReceived(bek message, object sender)
    {
        Receive(message);
    }

    /// <summary>
    /// The argument is ignored; any call clears the single listener.
    /// </summary>
    public void RemoveListener(ke channelListener)
    {
        listener = null;
    }

    public void AddListener(ke channelListener)
    {
        listener = new WeakReference<ke>(channelListener);
    }
}
