/// <summary>
/// A chat message as the server sends it to a channel, or a line the game writes into the chat
/// itself (a system message).
/// </summary>
internal abstract class AquaData : bek
{
    public readonly int messageId;
    public readonly bool hideFromChannel;
    public readonly bool isLive;
    public readonly bool hideFromNetwork;
    public readonly bool hideFromGameSimLog;
    public readonly string senderName;
    public readonly bool hideFromMothership;
    public readonly LabelKey senderRank;
    public readonly int score;
    public readonly bool isSystemMessage;

    protected AquaData(string text, int messageId, bool hideFromChannel, bool isLive, bool hideFromNetwork, bool hideFromGameSimLog, string senderName, bool hideFromMothership, LabelKey senderRank, int score, bool isSystemMessage) : base(text)
    {
        this.messageId = messageId;
        this.hideFromChannel = hideFromChannel;
        this.isLive = isLive;
        this.hideFromNetwork = hideFromNetwork;
        this.hideFromGameSimLog = hideFromGameSimLog;
        this.senderName = senderName;
        this.hideFromMothership = hideFromMothership;
        this.senderRank = senderRank;
        this.score = score;
        this.isSystemMessage = isSystemMessage;
    }
}
