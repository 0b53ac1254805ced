using System.IO;

/// <summary>
/// A lock-on as it goes to the server and on to the player locked on to: the shooter, the target
/// player and how far the lock has got (0 once it is let go, then 1 to 3).
/// </summary>
internal sealed class LockOnData : SerializablePayload
{
    public int ShooterId;
    public int TargetId;
    public int LockState;

    public LockOnData(int shooterId, int targetId, int lockState)
    {
        ShooterId = shooterId;
        TargetId = targetId;
        LockState = lockState;
    }

    public LockOnData(byte[] data) : base(data)
    {
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(ShooterId);
                writer.Write(TargetId);
                writer.Write(LockState);
                return stream.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (BinaryReader reader = new BinaryReader(new MemoryStream(data)))
        {
            ShooterId = reader.ReadInt32();
            TargetId = reader.ReadInt32();
            LockState = reader.ReadInt32();
        }
    }
}
