/// <summary>
/// Holds one leg group's target, team, position, legs and flags, and writes or reads a list of
/// BeamHit records in a compact binary form. WriteLegs splits the hits into runs of consecutive
/// entries with the same owner byte and writes each run as the owner, a count, then per hit three
/// index bytes and a packed damage word. ReadLegs reverses that, giving every hit in a run the
/// run's owner. Both sides must agree on this exact field order.
/// </summary>
internal class LegGroup {
    public int legCount;
    public int teamId;
    public Byte3 positionCode;
    public UnityEngine.Vector3 origin;
    public Byte3 targetCode;
    public System.Collections.Generic.List<BeamHit> legs;
    public System.Collections.Generic.List<BeamHit> spareLegs;
    public bool isActive;
    public bool isLocked;
    public float weight;
    public LegGroup() {
    }
    /// <summary>
    /// Static scratch lists shared by all instances and cleared at the start of each WriteLegs
    /// call, so one call's grouping never carries into the next.
    /// </summary>
    private static System.Collections.Generic.List<byte> groupKeys = new System.Collections.Generic.List<byte>();
    private static System.Collections.Generic.List<int> groupStarts = new System.Collections.Generic.List<int>();
    public void Assign(Byte3 newTargetCode, int newTeamId, bool active, bool locked, UnityEngine.Vector3 newOrigin, int newLegCount, Byte3 newPositionCode, System.Collections.Generic.List<BeamHit> newLegs, System.Collections.Generic.List<BeamHit> newSpareLegs, float newWeight) {
        origin = newOrigin;
        legCount = newLegCount;
        teamId = newTeamId;
        positionCode = newPositionCode;
        targetCode = newTargetCode;
        legs = newLegs;
        spareLegs = newSpareLegs;
        weight = newWeight;
        isActive = active;
        isLocked = locked;
    }
    public void WriteLegs(System.IO.BinaryWriter writer, System.Collections.Generic.List<BeamHit> hits) {
        // A null list is written as a group count of 0, which ReadLegs reads as no hits.
        if (hits == null) {
            writer.Write((byte)0);
            return;
        }
        int i, group;
        int lastKey = 0;
        groupKeys.Clear();
        groupStarts.Clear();
        int j;
        ushort packed;
        int hitIndex;
        ushort groupSize;
        BeamHit hit;
        for (i = 0; i < hits.Count; i++) {
            // The empty-list check makes the first hit always open a group, even when its owner
            // equals the starting lastKey of 0.
            if (groupKeys.Count != 0) {
                if (lastKey == hits[i].ownerID) {
                    continue;
                }
            }
            lastKey = (byte)hits[i].ownerID;
            // Only non-adjacent repeats open new groups: owners [3, 3, 5, 3] give groups (3, 2),
            // (5, 1), (3, 1).
            groupKeys.Add((byte)lastKey);
            groupStarts.Add(i);
        }
        // A final end marker lets every group's size be taken as the next start minus its own
        // start.
        groupStarts.Add(hits.Count);
        hitIndex = 0;
        // The group count is written as one byte, and each group's size below as a 16-bit value.
        writer.Write((byte)groupKeys.Count);
        for (group = 0; group < groupKeys.Count; group++) {
            writer.Write(groupKeys[group]);
            groupSize = (ushort)(groupStarts[group + 1] - groupStarts[group]);
            writer.Write(groupSize);
            for (j = 0; j < groupSize; j++) {
                hit = hits[hitIndex++];
                writer.Write(hit.chunkBlockIndex.x);
                writer.Write(hit.chunkBlockIndex.y);
                writer.Write(hit.chunkBlockIndex.z);
                // Damage fills the low 15 bits and the top bit holds hitFrame: damage 100 with
                // hitFrame set is written as 100 | 32768 = 32868.
                packed = (ushort)hit.damage;
                if (hit.hitFrame) {
                    packed |= 32768;
                }
                writer.Write(packed);
            }
        }
    }
    public void ReadLegs(System.IO.BinaryReader reader, System.Collections.Generic.List<BeamHit> hits) {
        int i, j;
        ushort packed;
        byte groupCount = reader.ReadByte();
        for (i = 0; i < groupCount; i++) {
            // Each group's owner byte is given to every hit read for that group.
            int key = reader.ReadByte();
            {
                int groupSize = reader.ReadUInt16();
                j = 0;
                for (; j < groupSize; j++) {
                    BeamHit hit;
                    hit = new BeamHit();
                    hit.ownerID = key;
                    hit.chunkBlockIndex.x = reader.ReadByte();
                    hit.chunkBlockIndex.y = reader.ReadByte();
                    hit.chunkBlockIndex.z = reader.ReadByte();
                    packed = reader.ReadUInt16();
                    // Masking with 32767 removes the hitFrame bit: 32868 gives damage 100, and
                    // shifting right by 15 gives a hitFrame of 1.
                    hit.damage = packed & 32767;
                    hit.hitFrame = ((packed >> 15) & 1) != 0;
                    hits.Add(hit);
                }
            }
        }
    }
}
