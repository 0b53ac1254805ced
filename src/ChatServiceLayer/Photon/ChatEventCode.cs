namespace ChatServiceLayer.Photon
{
    /// <summary>
    /// The events the chat server pushes.
    /// </summary>
    internal enum ChatEventCode : byte
    {
        ChatMessage,
        PrivateChatMessage
    }
}
