using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;
using PlayerIOClient;
using Svelto.ServiceLayer;
using UnityEngine;
using Xunit;

public class NetworkTests
{
    /// <summary>
    /// Main is started before the reset so that anything sent or registered during start-up is
    /// cleared, and assertions see only this test's traffic.
    /// </summary>
    static Main Start()
    {
        Main main = MainContext.Start();
        PhotonServer.Reset();
        return main;
    }

    /// <summary>
    /// Rethrows so that a failed connection fails the test instead of passing silently.
    /// </summary>
    static void Fail(Exception e) { throw e; }

    static void Unexpected(ServiceBehaviour behaviour) { throw behaviour.exceptionThrown; }

    /// <summary>
    /// Only builds the request; the caller runs Execute. In these tests it sends operation 37 with
    /// no parameters.
    /// </summary>
    static IServiceRequest BareOperation(Main main, Action<ServerCallResult> succeed, Action<ServiceBehaviour> failed)
    {
        return main.Get<IServiceRequestFactory>().Create<fk>().SetAnswer(new ServiceAnswer<ServerCallResult>(succeed, failed));
    }

    [Fact]
    public void NetworkConnectorConnectsTheLobbyClientOnceItIsInItsLobbyRoom()
    {
        Start();
        // Without a JoinGame answer the lobby room join fails, as the next test shows.
        PhotonServer.Answer(OperationCode.JoinGame, new OperationResponse());
        ConnectedPeer connected = null;
        NetworkConnector.GetInstance().Connect(peer => connected = peer, Fail);
        // Two frames are enough for the connect and the JoinGame reply to complete before the peer
        // is checked.
        FrameLoop.Run(2);

        ClientPeerBase lobby = NetworkConnector.GetInstance().GetConnection();
        Assert.Same(lobby, connected);
        Assert.True(lobby.IsConnected());
        OperationRequest join = Assert.Single(PhotonServer.Received, r => r.OperationCode == OperationCode.JoinGame);
        // Only the end of the room name is fixed; what comes before it is left to the client.
        Assert.EndsWith(StringDecoder.GetString(-1602874857), (string)join.Parameters[ParameterCode.RoomName]);

        // Disconnect acts on the same peer that GetConnection returned and that the callback
        // received.
        NetworkConnector.GetInstance().Disconnect();
        Assert.False(lobby.IsConnected());
    }

    [Fact]
    public void LobbyConnectionFailuresReachTheCallerOrThrowAsTheClientSays()
    {
        Start();
        // Refused: the client tries its five connect attempts, then reports the failure.
        PhotonServer.AcceptsConnections = false;
        List<Exception> failures = new List<Exception>();
        int connected = 0;
        NetworkConnector.GetInstance().Connect(peer => connected++, failures.Add);
        // Six frames cover the five refused attempts plus the frame that reports the failure.
        // ConnectData holds one entry per attempt, hence 5.
        FrameLoop.Run(6);
        Assert.Single(failures);
        Assert.Equal(5, PhotonServer.ConnectData.Count);

        // No answer for the lobby room: the failing return code reaches the caller.
        PhotonServer.AcceptsConnections = true;
        // This Start registers no JoinGame answer, so the join gets the server's failing reply.
        NetworkConnector.GetInstance().Connect(peer => connected++, failures.Add);
        FrameLoop.Run(2);
        Assert.Equal(2, failures.Count);
        Assert.Contains("No answer", failures[1].Message);

        // Return code 10 throws out of the response handler.
        PhotonServer.Answer(OperationCode.JoinGame, new OperationResponse { ReturnCode = 10 });
        NetworkConnector.GetInstance().Connect(peer => connected++, failures.Add);
        FrameLoop.Run(2);
        // Return code 10 never reaches the failure callback. It is thrown inside the frame and
        // collected in FrameLoop.Exceptions, so failures stays at 2.
        Assert.Equal(StringDecoder.GetString(-1602875054), Assert.Single(FrameLoop.Exceptions).Message);
        Assert.Equal(2, failures.Count);
        // None of the three attempts ever calls the success callback.
        Assert.Equal(0, connected);
    }

    [Fact]
    public void BareOperationGoesThroughTheAntiCheatPeerAndAnswersFromTheReply()
    {
        Main main = Start();
        PhotonServer.Answer(37, new OperationResponse());
        int answered = 0;
        BareOperation(main, result => answered++, Unexpected).Execute();
        FrameLoop.Run(2);

        Assert.Equal(1, answered);
        OperationRequest sent = Assert.Single(PhotonServer.Received);
        Assert.Equal(37, sent.OperationCode);
        Assert.Empty(sent.Parameters);
        // The anti-cheat data: version, separator, session token (none yet), separator, user token.
        string separator = StringDecoder.GetString(-1602803437);
        string userToken = Convert.ToBase64String(EasyAntiCheatClient.GetUserToken());
        // With no session token yet, the two separators are adjacent: version, separator, empty,
        // separator, user token.
        Assert.Equal(StringDecoder.GetString(-1602801619) + separator + separator + userToken, PhotonServer.ConnectData[0]);

        // The token event is kept by the peer and sent with the next connection.
        PhotonServer.Push(MainContext.AntiCheatServer, new EventData { Code = 2, Parameters = { { 3, "session-7" } } });
        FrameLoop.Run(1);
        // The disconnect forces the next operation to connect again. Only then is the stored token
        // sent, as ConnectData[1].
        DataProvider.GetInstance().GetDataSource().Disconnect();
        BareOperation(main, result => answered++, Unexpected).Execute();
        FrameLoop.Run(2);
        Assert.Equal(2, answered);
        Assert.Equal(StringDecoder.GetString(-1602801619) + separator + "session-7" + separator + userToken, PhotonServer.ConnectData[1]);
    }

    [Fact]
    public void FailingServerCallRepliesReachTheErrorPath()
    {
        Main main = Start();
        // No answer registered: the failing return code reaches the failed callback.
        ServiceBehaviour failure = null;
        // No answer is registered for 37 here, so the first call fails.
        BareOperation(main, result => Assert.Fail("answered"), behaviour => failure = behaviour).Execute();
        FrameLoop.Run(2);
        Assert.Equal(StringDecoder.GetString(-1602755725), failure.errorTitle);
        Assert.Equal(StringDecoder.GetString(-1602755712), failure.errorBody);
        Assert.Contains("No answer", failure.exceptionThrown.Message);

        // Return code 125 raises ServerCallException with the server's message.
        PhotonServer.Answer(37, new OperationResponse { ReturnCode = 125, DebugMessage = "busy" });
        failure = null;
        BareOperation(main, result => Assert.Fail("answered"), behaviour => failure = behaviour).Execute();
        FrameLoop.Run(1);
        ServerCallException raised = Assert.IsType<ServerCallException>(Assert.Single(FrameLoop.Exceptions));
        Assert.Equal("busy", raised.Message);
        // Code 125 surfaces as a thrown ServerCallException, not through the failed callback.
        Assert.Null(failure);

        // Return code 12 fails the anti-cheat check: the call fails and the peer must connect anew.
        PhotonServer.Answer(37, new OperationResponse { ReturnCode = 12, DebugMessage = "banned" });
        BareOperation(main, result => Assert.Fail("answered"), behaviour => failure = behaviour).Execute();
        FrameLoop.Run(1);
        Assert.Equal("banned", failure.exceptionThrown.Message);
        // Code 12 drops the data source, so the next call has to reconnect.
        Assert.False(DataProvider.GetInstance().GetDataSource().IsConnected());
        PhotonServer.Answer(37, new OperationResponse());
        int answered = 0;
        BareOperation(main, result => answered++, Unexpected).Execute();
        FrameLoop.Run(2);
        Assert.Equal(1, answered);
        // There are only two connections for four calls. The peer stayed connected through the
        // first two failing replies until code 12.
        Assert.Equal(2, PhotonServer.ConnectData.Count);
    }

    /// <summary>
    /// Listens for event code 7 and answers with the string in parameter 1.
    /// </summary>
    sealed class InviteListener : CallbackBase<string>
    {
        public override int GetEventCode() { return 7; }

        protected override void ProcessEvent(EventData eventData) { RaiseCallback((string)eventData.Parameters[1]); }
    }

    [Fact]
    public void PushedEventReachesTheListenerRegisteredForItsCode()
    {
        Main main = Start();
        PhotonServer.Answer(OperationCode.JoinGame, new OperationResponse());
        IEventSubscriber events = main.Get<IEventSubscriber>();
        List<string> invites = new List<string>();
        InviteListener listener = events.AddListener<InviteListener, string>(invites.Add);
        int ready = 0;
        ((LobbyEventDispatcher)events).AddReadyHandler(() => ready++);
        NetworkConnector.GetInstance().Connect(peer => { }, Fail);
        FrameLoop.Run(2);
        // The ready handler fires once, after the lobby connection is up.
        Assert.Equal(1, ready);

        PhotonServer.Push(MainContext.LobbyServer, new EventData { Code = 7, Parameters = { { 1, "alice" } } });
        // Code 8 has no listener, so "bob" is dropped.
        PhotonServer.Push(MainContext.LobbyServer, new EventData { Code = 8, Parameters = { { 1, "bob" } } });
        FrameLoop.Run(1);
        Assert.Equal(new[] { "alice" }, invites);

        // After removal, code 7 events no longer reach the list.
        events.RemoveListener(listener);
        PhotonServer.Push(MainContext.LobbyServer, new EventData { Code = 7, Parameters = { { 1, "carol" } } });
        FrameLoop.Run(1);
        Assert.Equal(new[] { "alice" }, invites);
    }

    [Fact]
    public void CommunityItemIsReadFromAPlayerIOMessageFromTheGivenIndex()
    {
        // Field 0 holds 1u and reading starts at index 1. The record consumes 28 fields, so index
        // ends at 29.
        Message message = Message.Create("items", 1u,
            42u, "Tank", "owner", "desc", 12.5, 3.0, 7u, 2u, 4, 900u, 600000000L, true, "shop", 0L,
            3u, 10u, 2u, 1u, 5u, true, false, "C1", "label", 4.5, true, "tag", false, true);
        uint index = 1;
        ServerRecord record = PlayerIOMessageFactory.CreateMessageReader(message, ref index);

        Assert.Equal(29u, index);
        Assert.Equal(42u, record.GetRecordId());
        Assert.Equal("owner", record.GetOwnerName());
        Assert.Equal(7u, record.GetCount());
        Assert.Equal(2u, record.GetLevel());
        Assert.Equal(4, (int)record.GetRobotClass());
        // The 600000000 field, read as 100 ns ticks, is 60 s. The expiry therefore lands 59 to 60
        // s after now.
        Assert.InRange((record.GetExpiryTime() - DateTime.UtcNow).TotalSeconds, 59, 60);
        Assert.Equal("tag", record.GetTag());
        Assert.True(record.IsPublic());
        Assert.Equal(0u, record.GetVersion());

        // Items stay null until ResolveItems is called.
        Assert.Null(record.GetItems());
        ScaledValueCalculator levelTwo = new ScaledValueCalculator(2, 1, 1.5, 1, 1, 0, 0);
        // With the record at level 2, the second calculator is the one kept, and the same instance
        // is kept.
        record.ResolveItems(new List<ScaledValueCalculator> { new ScaledValueCalculator(1, 1, 1, 1, 1, 0, 0), levelTwo });
        Assert.Same(levelTwo, record.GetItems());
        Assert.Equal(40u, record.GetItems().ComputeWithMinimum(10, 5, 2));
    }
}
