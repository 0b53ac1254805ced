/*
 * Sends a string-keyed parameter dictionary to the server as operation 25, carried under parameter
 * key 30. Inject must supply the dictionary before Execute. Execute also publishes the dictionary
 * to GameState2.callbackParameters and then runs the base request.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class PlayerDataRequest : ServiceRequestBase3, IServiceRequest<Dictionary<string, object>>, IRequestInjectable, IAnswerOnComplete, IServiceRequest
{
	private Dictionary<string, object> _callbackParameters;

	public PlayerDataRequest()
		: base(OpCode.OP_GAME, Method.MET_DEFAULT, 0)
	{
	}

	protected override byte MessageCode
	{
		get
		{
			return 25;
		}
	}

	public void Inject(Dictionary<string, object> param)
	{
		_callbackParameters = param;
	}

	public IServiceRequest SetAnswer(IServiceAnswer ans)
	{
		// Returns the request itself so that calls can be chained.
		answerHandler = ans;
		return this;
	}

	public override void Execute()
	{
		if (GameState2.callbackParameters == null)
		{
			GameState2.callbackParameters = new Dictionary<string, object>();
		}
		// Replaces the shared value with the injected reference, so after Execute GameState2 holds
		// the same dictionary this request sends.
		GameState2.callbackParameters = _callbackParameters;
		base.Execute();
	}

	protected override OperationRequest CreateOperationRequest()
	{
		OperationRequest operationRequest = new OperationRequest();
		Dictionary<byte, object> dictionary = new Dictionary<byte, object>();
		dictionary[30] = _callbackParameters;
		operationRequest.Parameters = dictionary;
		operationRequest.OperationCode = MessageCode;
		return operationRequest;
	}
}
