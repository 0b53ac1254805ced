using System;
using System.Collections.Generic;
using Svelto.ServiceLayer;

/// <summary>
/// Removes a garage slot: sends the slot id as an int under key 45, as the rename does, and takes
/// the slot off GameState.adlo once the server replies. The first commit holds no operation code
/// for it: 45 was chosen here, beside the garage's select (44) and rename (46). Its caller sets no
/// answer, so a refused reply goes to the standard error window.
/// </summary>
internal sealed class RemoveGarageSlotRequest : PhotonCommandRequest<uint>, RemoveSlotRequest, Svelto.ServiceLayer.IServiceRequest<uint>, Svelto.ServiceLayer.IServiceRequest
{
	public RemoveGarageSlotRequest() : base(StringDecoder.GetString(-1602800032), StringDecoder.GetString(-1602755791), 0)
	{
		this.answerHandler = new ServiceAnswer<uint>(null, ErrorWindow.ShowStandardErrorWindow);
	}

	protected override byte GetOperationCode()
	{
		return 45;
	}

	public void Inject(uint slot)
	{
		this.slot = slot;
	}

	protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest()
	{
		return new ExitGames.Client.Photon.OperationRequest
		{
			Parameters = new Dictionary<byte, object>
			{
				{
					45,
					Convert.ToInt32(this.slot)
				}
			},
			OperationCode = this.GetOperationCode()
		};
	}

	protected override uint ParseResponse(ExitGames.Client.Photon.OperationResponse operationResponse)
	{
		GameState.adlo.Remove(this.slot);
		return this.slot;
	}

	private uint slot;
}
