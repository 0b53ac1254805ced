using UnityEngine;

/// <summary>
/// The base payload serializes to a single zero byte and ignores incoming data. Subclasses override
/// both methods.
/// </summary>
internal class SerializablePayload
{
	public SerializablePayload()
	{
	}

	/// <summary>
	/// Calls the virtual Deserialize, so subclass overrides run before their own constructor
	/// bodies.
	/// </summary>
	public SerializablePayload(byte[] data)
	{
		Deserialize(data);
	}

	public virtual byte[] Serialize()
	{
		return new byte[1];
	}

	public virtual void Deserialize(byte[] data)
	{
	}

	public int Tag;
}
