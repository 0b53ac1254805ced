/// <summary>
/// A player's surrender vote: one byte on the wire (1 for surrender).
/// </summary>
internal sealed class VoteCastEvent : SerializablePayload
{
    private readonly bool _vote;

    public VoteCastEvent(bool vote)
    {
        _vote = vote;
    }

    public override byte[] Serialize()
    {
        return new byte[] { (byte)(_vote ? 1 : 0) };
    }
}
