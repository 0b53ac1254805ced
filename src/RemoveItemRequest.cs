using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using Svelto.Tasks;

/// <summary>
/// Photon request that removes one stored item by id. Its result carries that id and the remaining
/// stored items.
/// </summary>
internal sealed class RemoveItemRequest : PhotonCommandRequest<StoredItemsResult>, Svelto.ServiceLayer.IServiceRequest<string>, Svelto.ServiceLayer.IAnswerOnComplete<StoredItemsResult>, IRequestMarker, Svelto.ServiceLayer.IServiceRequest {
	private string itemId;
	public RemoveItemRequest() : base(StringDecoder.GetString(-1602800032), StringDecoder.GetString(-1602872264), 0) {
	}

	protected override byte GetOperationCode() {
		return 12;
	}

	public void Inject(string itemId) {
		this.itemId = itemId;
	}

	public IServiceRequest SetAnswer(IServiceAnswer<StoredItemsResult> answer) {
		this.answerHandler = answer;
		return this;
	}

	/// <summary>
	/// The local list changes only once a response arrives; the response content is not read.
	/// </summary>
	protected override StoredItemsResult ParseResponse(OperationResponse response) {
		GameState2.igz.Remove(this.itemId);
		return new StoredItemsResult(this.itemId, GameState2.igz.ToArray());
	}

	protected override OperationRequest CreateOperationRequest() {
		OperationRequest request = new OperationRequest();
		request.OperationCode = this.GetOperationCode();
		request.Parameters = new Dictionary<byte, object>();
		// The item id travels under parameter key 17 with operation code 12.
		request.Parameters[17] = this.itemId;
		return request;
	}
}
