using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class PlatoonLoadRequest : PhotonCommandRequest<bvd>, IServiceRequest<string>, IAnswerOnComplete<bvd>, azq, IServiceRequest
{
	private string playerId;

	public PlatoonLoadRequest()
		: base(StringDecoder.GetString(-1602800032), StringDecoder.GetString(-1602874398), 0)
	{
	}

	protected override byte GetOperationCode()
	{
		return 11;
	}

	public void Inject(string playerID)
	{
		playerId = playerID;
	}

	public IServiceRequest SetAnswer(IServiceAnswer<bvd> onAnswer)
	{
		answerHandler = onAnswer;
		return this;
	}

	/// <summary>
	/// Parameter keys: 16 is the tag, 17 the platoon id, 7 the member ids, 18 the statuses and 14
	/// the admin. Arrays 7 and 18 are matched by index, so 18 must be at least as long as 7.
	/// </summary>
	protected override bvd ParseResponse(OperationResponse response)
	{
		int num = default(int);
		string tag = (string)response.Parameters[16];
		string platoonId = (string)response.Parameters[17];
		string[] array = (string[])response.Parameters[7];
		QueueItem.le[] array2 = (QueueItem.le[])response.Parameters[18];
		string adminID = (string)response.Parameters[14];
		// Replaces the shared platoon state outright, then removes this platoon's id from igz.
		GameState2.platoonState = new PlatoonState(tag, platoonId, adminID);
		for (num = 0; num < array.Length; num++)
		{
			GameState2.platoonState.idz(new QueueItem(array[num], array2[num]));
		}
		GameState2.igz.Remove(platoonId);
		return new bvd((PlatoonState)GameState2.platoonState.Clone(), GameState2.igz.ToArray());
	}

	protected override OperationRequest CreateOperationRequest()
	{
		OperationRequest operationRequest = new OperationRequest();
		operationRequest.OperationCode = GetOperationCode();
		operationRequest.Parameters = new Dictionary<byte, object>();
		// The player id goes under key 17, the same key the response uses for the platoon id.
		operationRequest.Parameters[17] = playerId;
		return operationRequest;
	}
}
