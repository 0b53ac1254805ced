/*
 * Sends the injected key/amount pairs to the server and parses the reply. The reply holds two
 * balance values and a counted list of key/value pairs. Both are written into GameState.adlu and
 * GameState.admb, and the result is handed to the answer set through SetAnswer. That hand-off
 * happens through responseCallback, not directly.
 */
using System.Collections.Generic;
using PlayerIOClient;
using Svelto.ServiceLayer;

sealed class FetchBalanceRequest : AAsyncAbstractPlayerIOTask, IAnswerOnComplete<BalanceAnswer>, IServiceRequest<Dictionary<uint, uint>>, IServiceRequestMarker {
    public FetchBalanceRequest()
        : base(StringDecoder.GetString(-1602800032), StringDecoder.GetString(-1602753247)) { }

    /// <summary>
    /// The dictionary is copied, so later changes by the caller do not alter the request. Inject
    /// must run before CreateRequestMessage, since requestedAmounts stays null until then.
    /// </summary>
    public void Inject(Dictionary<uint, uint> amounts) {
        this.requestedAmounts = new Dictionary<uint, uint>(amounts);
    }
    public IServiceRequest SetAnswer(IServiceAnswer<BalanceAnswer> answer) {
        this.answerHandler = answer;
        return this;
    }


    Dictionary<uint, uint> requestedAmounts;
    protected override Message CreateRequestMessage() {
        var message = Message.Create(StringDecoder.GetString(-1602753202));
        // The pair count goes first so the receiver knows how many key/value pairs follow it.
        message.Add((uint) this.requestedAmounts.Keys.Count);
        foreach (var pair in this.requestedAmounts) {
            message.Add(new object[] { pair.Key, pair.Value });
        } return message;
    }
    protected override void ProcessResponse(Message response) {
        Balance balance = new Balance();
        balance.softCurrency = response.GetUInt(0);
        balance.hardCurrency = response.GetUInt(1);
        GameState.adlu = new uint[] { balance.softCurrency, balance.hardCurrency };

        // Reply layout: index 0 and 1 are the two balances, index 2 the pair count, then pairs
        // from index 3. For example, count 2 reads keys at 3 and 5 and values at 4 and 6.
        int count = (int)response.GetUInt(2);
        // admb is created only once and then updated in place, so keys missing from this reply
        // keep their earlier values.
        if (GameState.admb == null) {
            GameState.admb = new Dictionary<uint, uint>(count);
        }
        uint index = 3;
        var receivedAmounts = new Dictionary<uint, uint>();
        for (int i = 0; i < count; ++i) {
            var key = response.GetUInt(index++);
            var value = response.GetUInt(index++);
            GameState.admb[key] = value;
            receivedAmounts[key] = value;
        }
        // The callback sends new arrays and a new dictionary, so the receiver shares nothing with
        // admb or receivedAmounts. Nothing is sent if no answer was set or it has no succeed
        // handler.
        this.responseCallback = delegate {
            IServiceAnswer<BalanceAnswer> answer = this.answerHandler as IServiceAnswer<BalanceAnswer>;

            if (answer != null && answer.succeed != null) {
                answer.succeed(new BalanceAnswer(new uint[] { balance.softCurrency, balance.hardCurrency }
                , new Dictionary<uint, uint>(receivedAmounts)));
            }
        };
    }
}
