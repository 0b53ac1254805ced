using System;
using System.Collections.Generic;
using Svelto.ServiceLayer;

/// <summary>
/// Sends operation code 44 with the id from kgz() as an int under key 48.
/// </summary>
internal sealed class FetchPlayerIdRequest : PhotonCommandRequest<PlayerIdData>, Svelto.ServiceLayer.IAnswerOnComplete<PlayerIdData>, Svelto.ServiceLayer.IServiceRequest<PlayerIdData>, IPlayerIdRequest, Svelto.ServiceLayer.IServiceRequest
{
	public FetchPlayerIdRequest() : base(StringDecoder.GetString(-1602800032), StringDecoder.GetString(-1602755791), 0)
	{
	}
	
	protected override byte GetOperationCode()
	{
		return 44;
	}

	public void Inject(PlayerIdData value)
	{
		this.value = value;
	}

	public IServiceRequest SetAnswer(IServiceAnswer<PlayerIdData> serviceAnswer)
	{
		this.answerHandler = serviceAnswer;
		return this;
	}

	protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest()
	{
		return new ExitGames.Client.Photon.OperationRequest
		{
			Parameters = new Dictionary<byte, object>
			{
				{
					48,
					Convert.ToInt32(this.value.kgz())
				}
			},
			OperationCode = this.GetOperationCode()
		};
	}

	/// <summary>
	/// Replaces adln with a one-element array holding the requested id; the response body is
	/// ignored.
	/// </summary>
	protected override PlayerIdData ParseResponse(ExitGames.Client.Photon.OperationResponse operationResponse)
	{
		GameState.adln = new uint[]
		{
			this.value.kgz()
		};
		return this.value;
	}

	private PlayerIdData value;
}
