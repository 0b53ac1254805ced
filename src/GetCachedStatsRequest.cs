using PlayerIOClient;
using Svelto.Tasks;

/// <summary>
/// Rank data request that uses GameState.admv once it is cached, so only an uncached call reaches
/// the server.
/// </summary>
internal sealed class GetCachedStatsRequest : AAsyncAbstractPlayerIOTask, Svelto.ServiceLayer.IAnswerOnComplete<PlayerRankData>, IRequestFlag, Svelto.ServiceLayer.IServiceRequest {
	public GetCachedStatsRequest() : base(StringDecoder.GetString(-1602800032), StringDecoder.GetString(-1602754444)) {
	}

	public Svelto.ServiceLayer.IServiceRequest SetAnswer(Svelto.ServiceLayer.IServiceAnswer<PlayerRankData> answer) {
		this.answerHandler = answer;
		return this;
	}

	/// <summary>
	/// When cached, the answer is called synchronously with a copy built from the cache. SetAnswer
	/// must have been called first, since answerHandler is not null-checked here.
	/// </summary>
	public override void Execute() {
		if (GameState.admv == null) {
			base.Execute();
		}
		else {
			Svelto.ServiceLayer.IServiceAnswer<PlayerRankData> answer = this.answerHandler as Svelto.ServiceLayer.IServiceAnswer<PlayerRankData>;
			answer.succeed(new PlayerRankData(GameState.admv));
		}
	}

	protected override Message CreateRequestMessage() {
		return Message.Create(StringDecoder.GetString(-1602754455), new object[0]);
	}

	/// <summary>
	/// Reads three uints in order. The cache is filled before the answer delegate is set, so a
	/// later Execute is served locally even before that delegate runs.
	/// </summary>
	protected override void ProcessResponse(Message response) {
		uint index = 0u;
		uint first = response.GetUInt(index++);
		uint second = response.GetUInt(index++);
		uint third = response.GetUInt(index++);
		GameState.admv = new PlayerRankData(first, second, third);
		this.responseCallback = delegate() {
			Svelto.ServiceLayer.IServiceAnswer<PlayerRankData> answer = this.answerHandler as Svelto.ServiceLayer.IServiceAnswer<PlayerRankData>;
			if (answer != null && answer.succeed != null) {
				answer.succeed(new PlayerRankData(GameState.admv));
			}
		}
		;
	}
}
