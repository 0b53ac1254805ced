using PlayerIOClient;

internal static class PlayerIOMessageFactory
{
	/// <summary>
	/// Reading starts at index, and index is passed by ref to the ServerRecord constructor.
	/// </summary>
	public static ServerRecord CreateMessageReader(Message message, ref uint index)
	{
		ServerRecord result = new ServerRecord(message, ref index);
		return result;
	}
}
