using System.Collections.Generic;
using UnityEngine;
using Svelto.ServiceLayer;

/// <summary>
/// Operation code 16 sends the injected key under parameter 14. On success, the key is stored
/// locally and a clone of the platoon state is returned.
/// </summary>
internal sealed class ItemKeyRequest : PhotonCommandRequest<PlatoonState>, IServiceRequest<string>, IAnswerOnComplete<PlatoonState>, IItemKeyRequest
{
	public ItemKeyRequest() : base(StringDecoder.GetString(-1602800032), StringDecoder.GetString(-1602871623), 0)
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override byte GetOperationCode()
	{
		return 16;
	}

	public void Inject(string key)
	{
		itemKey = key;
	}

	/// <summary>
	/// Set the answer the Service should fire when complete.
	/// </summary>
	public IServiceRequest SetAnswer(IServiceAnswer<PlatoonState> serviceAnswer)
	{
		answerHandler = serviceAnswer;

		return this;
	}

	protected override PlatoonState ParseResponse(ExitGames.Client.Photon.OperationResponse response)
	{
		// Cloning keeps callers from holding the shared platoon state.
		GameState2.platoonState.SetItemKey(itemKey);

		return (PlatoonState)GameState2.platoonState.Clone();
	}

	protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest()
	{
		ExitGames.Client.Photon.OperationRequest request = new ExitGames.Client.Photon.OperationRequest();
		request.OperationCode = GetOperationCode();
		request.Parameters = new Dictionary<byte, object>();
		request.Parameters[(byte)14] = itemKey;

		return request;
	}

	private string itemKey;
}
