/*
 * Payload carrying a machine's state at three samples, each a position, a rotation and a mode,
 * followed by a sequence number, health and energy. Serialize and Deserialize must agree on one
 * fixed layout. For each sample in order: the position as three compressed components, then the
 * rotation as three compressed components, then the mode as one signed byte. After the three
 * samples come the sequence number as a 32-bit int and health and energy as 32-bit floats.
 * Deserialize reads each compressed component as a 16-bit integer, so it consumes 3 × (6 + 6 + 1)
 * + 4 + 4 + 4 = 51 bytes.
 */
using System;
using System.IO;
using UnityEngine;

sealed class MachineSyncData:SerializablePayload
{
  public int sequenceNumber;
  public float health;
  public float energy;
  /// <summary>
  /// The three arrays are sized to three, and both methods index exactly elements 0 to 2.
  /// </summary>
  public Vector3[] positions=new Vector3[3];
  public Quaternion[] rotations=new Quaternion[3];
  public int[] modes=new int[3];
  public MachineSyncData(byte[] buffer):base(buffer) { }
  public override byte[] Serialize()
  {
    // ToArray copies the bytes out before the finally blocks dispose the writer and then the
    // stream.
    MemoryStream memoryStream=new MemoryStream();
    try
    {
      BinaryWriter binaryWriter=new BinaryWriter(memoryStream);
      try
      {
        // Positions use the MachinePosition setting and rotations use MachineRotation; Deserialize
        // must decompress with the same settings, or the values come back scaled wrongly.
        DataCompressor.V3Compressed v3Compressed=DataCompressor.CompressVector3(positions[0],DataCompressor.CompressionType.MachinePosition);
        binaryWriter.Write(v3Compressed.x);
        binaryWriter.Write(v3Compressed.y);
        binaryWriter.Write(v3Compressed.z);
        DataCompressor.Q3Compressed q3Compressed=DataCompressor.CompressQuaternion(rotations[0],DataCompressor.CompressionType.MachineRotation);
        binaryWriter.Write(q3Compressed.x);
        binaryWriter.Write(q3Compressed.y);
        binaryWriter.Write(q3Compressed.z);
        // The cast keeps only the low byte, so a mode must lie in -128 to 127 to come back
        // unchanged.
        binaryWriter.Write((sbyte)modes[0]);
        v3Compressed=DataCompressor.CompressVector3(positions[1],DataCompressor.CompressionType.MachinePosition);
        binaryWriter.Write(v3Compressed.x);
        binaryWriter.Write(v3Compressed.y);
        binaryWriter.Write(v3Compressed.z);
        q3Compressed=DataCompressor.CompressQuaternion(rotations[1],DataCompressor.CompressionType.MachineRotation);
        binaryWriter.Write(q3Compressed.x);
        binaryWriter.Write(q3Compressed.y);
        binaryWriter.Write(q3Compressed.z);
        binaryWriter.Write((sbyte)modes[1]);
        v3Compressed=DataCompressor.CompressVector3(positions[2],DataCompressor.CompressionType.MachinePosition);
        binaryWriter.Write(v3Compressed.x);
        binaryWriter.Write(v3Compressed.y);
        binaryWriter.Write(v3Compressed.z);
        q3Compressed=DataCompressor.CompressQuaternion(rotations[2],DataCompressor.CompressionType.MachineRotation);
        binaryWriter.Write(q3Compressed.x);
        binaryWriter.Write(q3Compressed.y);
        binaryWriter.Write(q3Compressed.z);
        binaryWriter.Write((sbyte)modes[2]);
        // The scalars follow all three samples. Moving any write changes the byte layout, and
        // Deserialize must then be changed in the same way.
        binaryWriter.Write(sequenceNumber);
        binaryWriter.Write(health);
        binaryWriter.Write(energy);
        return memoryStream.ToArray();
      }
      finally
      {
        ((IDisposable)binaryWriter).Dispose();
      }
    }
    finally
    {
      ((IDisposable)memoryStream).Dispose();
    }
  }
  public override void Deserialize(byte[] message)
  {
    // A buffer shorter than 51 bytes makes a read throw EndOfStreamException, and by then the
    // fields decoded so far have already been overwritten.
    MemoryStream memoryStream=new MemoryStream(message);
    try
    {
      BinaryReader binaryReader=new BinaryReader(memoryStream);
      try
      {
        // Each sample is read into a fresh compressed struct, three 16-bit components at a time,
        // and then decompressed into the array slot.
        DataCompressor.V3Compressed v3Compressed=new DataCompressor.V3Compressed();
        v3Compressed.x=binaryReader.ReadInt16();
        v3Compressed.y=binaryReader.ReadInt16();
        v3Compressed.z=binaryReader.ReadInt16();
        positions[0]=DataCompressor.DecompressVector3(v3Compressed,DataCompressor.CompressionType.MachinePosition);
        DataCompressor.Q3Compressed q3Compressed=new DataCompressor.Q3Compressed();
        q3Compressed.x=binaryReader.ReadInt16();
        q3Compressed.y=binaryReader.ReadInt16();
        q3Compressed.z=binaryReader.ReadInt16();
        rotations[0]=DataCompressor.DecompressQuaternion(q3Compressed,DataCompressor.CompressionType.MachineRotation);
        // The signed byte widens back to int with its sign, so a mode of -1 comes back as -1.
        modes[0]=binaryReader.ReadSByte();
        v3Compressed=new DataCompressor.V3Compressed();
        v3Compressed.x=binaryReader.ReadInt16();
        v3Compressed.y=binaryReader.ReadInt16();
        v3Compressed.z=binaryReader.ReadInt16();
        positions[1]=DataCompressor.DecompressVector3(v3Compressed,DataCompressor.CompressionType.MachinePosition);
        q3Compressed=new DataCompressor.Q3Compressed();
        q3Compressed.x=binaryReader.ReadInt16();
        q3Compressed.y=binaryReader.ReadInt16();
        q3Compressed.z=binaryReader.ReadInt16();
        rotations[1]=DataCompressor.DecompressQuaternion(q3Compressed,DataCompressor.CompressionType.MachineRotation);
        modes[1]=binaryReader.ReadSByte();
        v3Compressed=new DataCompressor.V3Compressed();
        v3Compressed.x=binaryReader.ReadInt16();
        v3Compressed.y=binaryReader.ReadInt16();
        v3Compressed.z=binaryReader.ReadInt16();
        positions[2]=DataCompressor.DecompressVector3(v3Compressed,DataCompressor.CompressionType.MachinePosition);
        q3Compressed=new DataCompressor.Q3Compressed();
        q3Compressed.x=binaryReader.ReadInt16();
        q3Compressed.y=binaryReader.ReadInt16();
        q3Compressed.z=binaryReader.ReadInt16();
        rotations[2]=DataCompressor.DecompressQuaternion(q3Compressed,DataCompressor.CompressionType.MachineRotation);
        modes[2]=binaryReader.ReadSByte();
        // These reads must stay last, in this order, to match the writes in Serialize.
        sequenceNumber=binaryReader.ReadInt32();
        health=binaryReader.ReadSingle();
        energy=binaryReader.ReadSingle();
      }
      finally
      {
        ((IDisposable)binaryReader).Dispose();
      }
    }
    finally
    {
      ((IDisposable)memoryStream).Dispose();
    }
  }
}
