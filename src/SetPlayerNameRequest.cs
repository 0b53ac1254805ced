using System;
using System.Collections.Generic;
using Svelto.ServiceLayer;

internal sealed class SetPlayerNameRequest : PhotonCommandRequest<string>, Svelto.ServiceLayer.IAnswerOnComplete<string>, RenameSlotRequest, Svelto.ServiceLayer.IServiceRequest<PlayerNameData>, Svelto.ServiceLayer.IServiceRequest
{
	/// <summary>
	/// Both requests in this namespace pass the same two decoded strings and 0 to the base,
	/// differing only in operation code.
	/// </summary>
	public SetPlayerNameRequest() : base(StringDecoder.GetString(-1602800032), StringDecoder.GetString(-1602755791), 0)
	{
	}

	protected override byte GetOperationCode()
	{
		return 46;
	}

	public void Inject(PlayerNameData playerName)
	{
		this.playerName = playerName;
	}

	public IServiceRequest SetAnswer(IServiceAnswer<string> serviceAnswer)
	{
		this.answerHandler = serviceAnswer;
		return this;
	}

	/// <summary>
	/// Parameter 45 carries czg converted to int and 42 carries the new name; the server reads them
	/// by these byte keys.
	/// </summary>
	protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest()
	{
		return new ExitGames.Client.Photon.OperationRequest
		{
			Parameters = new Dictionary<byte, object>
			{
				{
					45,
					Convert.ToInt32(this.playerName.czg)
				},
				{
					42,
					this.playerName.czh
				}
			},
			OperationCode = this.GetOperationCode()
		};
	}

	/// <summary>
	/// The local player table is updated only once a response arrives, and the server's reply
	/// content is not read; czg must be a valid index into adlo.
	/// </summary>
	protected override string ParseResponse(ExitGames.Client.Photon.OperationResponse operationResponse)
	{
		GameState.adlo[this.playerName.czg].name = this.playerName.czh;
		return this.playerName.czh;
	}

	private PlayerNameData playerName;
}
