using UnityEngine;
using Svelto.ServiceLayer;

/// <summary>
/// The response is read strictly in order: four uints, a game mode, two booleans, then a double.
/// The reading order must match the server layout.
/// </summary>
internal sealed class RoomInfoRequest : AAsyncAbstractPlayerIOTask, IAnswerOnComplete<RoomInfo>, IRoomInfoRequest
{
	public RoomInfoRequest() : base(StringDecoder.GetString(-1602801839), StringDecoder.GetString(-1602753880))
	{
	}

	/// <summary>
	/// Set the answer the Service should fire when complete.
	/// </summary>
	public IServiceRequest SetAnswer(IServiceAnswer<RoomInfo> serviceAnswer)
	{
		answerHandler = serviceAnswer;

		return this;
	}

	protected override PlayerIOClient.Message CreateRequestMessage()
	{
		PlayerIOClient.Message message = PlayerIOClient.Message.Create(StringDecoder.GetString(-1602753795));

		return message;
	}

	protected override void ProcessResponse(PlayerIOClient.Message message)
	{
		uint index = 0;
		uint firstValue = message.GetUInt(index++);
		uint secondValue = message.GetUInt(index++);
		uint thirdValue = message.GetUInt(index++);
		uint fourthValue = message.GetUInt(index++);
		GameModeType gameMode = (GameModeType)message.GetUInt(index++);
		bool firstFlag = message.GetBoolean(index++);
		bool secondFlag = message.GetBoolean(index++);
		double timeValue = message.GetDouble(index++);
		RoomInfo roomInfo = new RoomInfo(firstValue, secondValue, thirdValue, fourthValue, gameMode, firstFlag, secondFlag, timeValue);

		// The answer fires later through onComplete rather than during parsing, and only if a
		// success callback is set.
		responseCallback = delegate
		{
			IServiceAnswer<RoomInfo> roomAnswer = answerHandler as IServiceAnswer<RoomInfo>;

			if (roomAnswer != null && roomAnswer.succeed != null)
			{
				roomAnswer.succeed(roomInfo);
			}
		};
	}
}
