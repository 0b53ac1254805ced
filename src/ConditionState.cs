/// <summary>
/// Whether a key is held down: one byte on the wire (1 down, 0 up).
/// </summary>
internal sealed class ConditionState : SerializablePayload
{
    private bool _down;

    public ConditionState(bool down)
    {
        _down = down;
    }

    public ConditionState(byte[] data) : base(data)
    {
    }

    public bool IsDown()
    {
        return _down;
    }

    public override byte[] Serialize()
    {
        return new byte[] { (byte)(_down ? 1 : 0) };
    }

    /// <summary>
    /// Any byte other than zero reads as down; an empty array throws IndexOutOfRangeException.
    /// </summary>
    public override void Deserialize(byte[] data)
    {
        _down = data[0] != 0;
    }
}
