using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using UnityEngine;
using Xunit;

public class ChatTests
{
    /// <summary>
    /// The server is reset after the context starts, so each test begins with no recorded requests
    /// and no queued answers.
    /// </summary>
    static Main Start()
    {
        Main main = MainContext.Start();
        PhotonServer.Reset();
        SessionContext.GetInstance().SetDataCenter("Alice");
        return main;
    }

    /// <summary>
    /// Rethrowing makes any unexpected error callback fail the test.
    /// </summary>
    static void Fail(Exception e) { throw e; }

    static void Unexpected(ServiceBehaviour behaviour) { throw behaviour.exceptionThrown; }

    /// <summary>
    /// Two frames bring the peer online. Received is then cleared so that index 0 in later asserts
    /// is the test's own first request.
    /// </summary>
    static ChatPeer Connected()
    {
        ChatPeer connected = null;
        ServerConnectionSingleton.GetInstance().WhenConnected(peer => connected = peer);
        FrameLoop.Run(2);
        Assert.True(connected.IsOnline());
        PhotonServer.Received.Clear();
        return connected;
    }

    /// <summary>
    /// Keys 3, 14 and 19 are added only for non-mothership channels. The asserts read key 2 as the
    /// sender, 5 as the text and 7 as the message id 41.
    /// </summary>
    static EventData ChannelMessage(ChatChannel.ChannelType type, string channel, string text, string sender)
    {
        EventData message = new EventData
        {
            Code = (byte)ChatServiceLayer.Photon.ChatEventCode.ChatMessage,
            Parameters = { { 1, (int)type }, { 2, sender }, { 5, text }, { 6, true }, { 7, 41 }, { 15, false }, { 16, false }, { 20, 3 }, { 21, 1200 } }
        };
        if (type != ChatChannel.ChannelType.Mothership)
        {
            message.Parameters[3] = channel;
            message.Parameters[14] = false;
            message.Parameters[19] = true;
        }
        return message;
    }

    /// <summary>
    /// Entries are kept in arrival order.
    /// </summary>
    sealed class Heard : IChatEventListener
    {
        public readonly List<bek> entries = new List<bek>();

        public void OnMessageReceived(bek message, object sender) { entries.Add(message); }
    }

    [Fact]
    public void ServerConnectionSingletonConnectsTheChatPeerAndRunsTheCallbacksWaitingForIt()
    {
        Main main = Start();
        ServerConnectionSingleton connection = ServerConnectionSingleton.GetInstance();
        List<ChatPeer> waiting = new List<ChatPeer>();
        connection.WhenConnected(waiting.Add);
        // Registering twice runs the callback twice. Nothing runs before frames pass, even though
        // the peer is already ready.
        connection.WhenConnected(waiting.Add);
        Assert.Empty(waiting);
        Assert.True(connection.GetConnection().IsReady());

        FrameLoop.Run(2);
        ChatPeer peer = connection.GetConnection();
        Assert.Equal(new[] { peer, peer }, waiting);
        Assert.True(peer.IsOnline());
        // One connect serves both waiting callbacks.
        Assert.Single(PhotonServer.ConnectData);
        Assert.Same(peer, main.Get<PlayerProfileLocator>().GetPlayerProfile());

        // Once connected, callers are answered at once and nothing connects again.
        connection.WhenConnected(waiting.Add);
        ConnectedPeer connected = null;
        connection.Connect(p => connected = p, Fail);
        Assert.Equal(3, waiting.Count);
        Assert.Same(peer, connected);
        // A connected callback can no longer be added once the peer is connected.
        Assert.Throws<Exception>(() => peer.AddConnectedCallback(() => { }));
        Assert.Single(PhotonServer.ConnectData);
    }

    [Fact]
    public void JoinedChannelPublishesAndItsMessagesReachTheChannelListener()
    {
        Start();
        ChatPeer peer = Connected();
        MessageChannel general = new MessageChannel(peer, "general", ChatChannel.ChannelType.Public);
        MessageChannel mothership = new MessageChannel(peer, ChatChannel.ChannelType.Mothership.ToString(), ChatChannel.ChannelType.Mothership);
        Heard heard = new Heard();
        general.AddListener(heard);

        peer.JoinChannel(ChatChannel.ChannelType.Public, "general", Fail);
        // The first join sends only keys 1 and 3; passing 0 adds key 13.
        peer.JoinChannel(ChatChannel.ChannelType.Public, "general", Fail, 0);
        // A public publish carries the text at 8 and the subchannel at 10, and sends neither 2 nor
        // 12. A private publish adds the target at 2 and the extra value at 12.
        peer.PublishMessage(ChatSubChannel.Public, "hello", Fail);
        peer.PublishMessage(ChatSubChannel.Private, "psst", Fail, "Bob", false, 12);
        Assert.Equal(new byte[] { 1, 1, 7, 7 }, PhotonServer.Received.ConvertAll(r => r.OperationCode).ToArray());
        Assert.Equal(new byte[] { 1, 3 }, new List<byte>(PhotonServer.Received[0].Parameters.Keys).ToArray());
        Assert.Equal(0, PhotonServer.Received[1].Parameters[13]);
        Dictionary<byte, object> published = PhotonServer.Received[2].Parameters;
        Assert.Equal("hello", published[8]);
        Assert.Equal(ChatSubChannel.Public, published[10]);
        Assert.False(published.ContainsKey(2) || published.ContainsKey(12));
        Assert.Equal("Bob", PhotonServer.Received[3].Parameters[2]);
        Assert.Equal(12, PhotonServer.Received[3].Parameters[12]);

        PhotonServer.Push(MainContext.ChatServer, ChannelMessage(ChatChannel.ChannelType.Public, "general", "hi all", "Bob"));
        PhotonServer.Push(MainContext.ChatServer, ChannelMessage(ChatChannel.ChannelType.Mothership, null, "welcome", "Carol"));
        PhotonServer.Push(MainContext.ChatServer, new EventData
        {
            Code = (byte)ChatServiceLayer.Photon.ChatEventCode.PrivateChatMessage,
            Parameters = { { 5, "just you" }, { 2, "Dave" }, { 7, 42 }, { 6, true } }
        });
        // Pushed events are delivered only when a frame runs.
        FrameLoop.Run(1);

        // The general listener gets the public and the private message; the mothership message is
        // not delivered to it.
        Assert.Equal(2, heard.entries.Count);
        EntryDefinition message = Assert.IsType<EntryDefinition>(heard.entries[0]);
        Assert.Equal("hi all", message.text);
        Assert.Equal("Bob", message.senderName);
        Assert.Equal(41, message.messageId);
        Assert.Equal(3, (int)message.senderRank);
        Assert.True(message.hideFromChannel);
        Assert.False(message.isSystemMessage);
        PrivateChatEntry whisper = Assert.IsType<PrivateChatEntry>(heard.entries[1]);
        Assert.Equal("Dave", whisper.sender);
        Assert.Equal(heard.entries, general.GetRecentMessages());
        // Private messages reach every channel; mothership messages only the mothership's.
        List<bek> inMothership = mothership.GetRecentMessages();
        Assert.Equal(new[] { "welcome", "just you" }, inMothership.ConvertAll(e => e.text).ToArray());
        Assert.Equal("Carol", ((EntryDefinition)inMothership[0]).senderName);

        // Once both channels are disconnected, later pushes reach no listener.
        general.Disconnect();
        mothership.Disconnect();
        PhotonServer.Push(MainContext.ChatServer, ChannelMessage(ChatChannel.ChannelType.Public, "general", "anyone?", "Bob"));
        FrameLoop.Run(1);
        Assert.Equal(2, heard.entries.Count);
    }

    [Fact]
    public void AChannelWhoseListenerWasCollectedKeepsReceiving()
    {
        Start();
        ChatPeer peer = Connected();
        MessageChannel general = new MessageChannel(peer, "general", ChatChannel.ChannelType.Public);
        // Nothing keeps a reference to this listener, so the collection below may reclaim it. The
        // channel must then keep storing messages without raising anything.
        ListenAndForget(general);
        GC.Collect();
        GC.WaitForPendingFinalizers();

        PhotonServer.Push(MainContext.ChatServer, ChannelMessage(ChatChannel.ChannelType.Public, "general", "hi all", "Bob"));
        PhotonServer.Push(MainContext.ChatServer, ChannelMessage(ChatChannel.ChannelType.Public, "general", "again", "Bob"));
        FrameLoop.Run(1);
        general.Disconnect();
        Assert.Empty(FrameLoop.Exceptions);
        Assert.Equal(new[] { "hi all", "again" }, general.GetRecentMessages().ConvertAll(e => e.text).ToArray());
    }

    /// <summary>
    /// Without inlining, the listener is not kept alive by the caller's frame and can be collected.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    static void ListenAndForget(MessageChannel channel) { channel.AddListener(new Heard()); }

    [Fact]
    public void APushReachesOnlyThePeersOfTheServerItComesFrom()
    {
        // As in the game: the name list connects the chat peer at start, a lobby request the lobby peer.
        PhotonServer.Reset();
        // Cleared so that the single invite below is the only content part.
        GameState2.ContentParts.Clear();
        PhotonServer.Answer(ExitGames.Client.Photon.LoadBalancing.OperationCode.JoinGame, new OperationResponse());
        MainContext.Start();
        NetworkConnector.GetInstance().Connect(peer => { }, Fail);
        FrameLoop.Run(2);
        ChatPeer chat = ServerConnectionSingleton.GetInstance().GetConnection();
        Assert.True(chat.IsOnline() && NetworkConnector.GetInstance().GetConnection().IsConnected());
        Heard heard = new Heard();
        MessageChannel general = new MessageChannel(chat, "general", ChatChannel.ChannelType.Public);
        general.AddListener(heard);

        // Friend invites and chat messages share event code 0.
        PhotonServer.Push(MainContext.LobbyServer, new EventData { Code = (byte)SocialServiceLayer.Photon.SocialEventCode.FriendInviteReceived, Parameters = { { 1, "alice" }, { 3, 0 } } });
        PhotonServer.Push(MainContext.ChatServer, ChannelMessage(ChatChannel.ChannelType.Public, "general", "hi all", "Bob"));
        FrameLoop.Run(1);
        general.Disconnect();
        // The invite lands only in ContentParts, and the chat message only in the channel.
        Assert.Equal("alice", Assert.Single(GameState2.ContentParts).GetName());
        Assert.Equal("hi all", Assert.Single(heard.entries).text);
        Assert.Empty(FrameLoop.Exceptions);
    }

    [Fact]
    public void RequestsWithACallbackAndStatusUpdatesAnswerTheirCaller()
    {
        Start();
        ChatPeer peer = Connected();
        short returnCode = 0;
        // The answer echoes request key 0, which routes the reply to its callback. returnCode is
        // read when each request arrives.
        PhotonServer.Answer(2, request => new OperationResponse { ReturnCode = returnCode, Parameters = { { 0, request.Parameters[0] } } });
        int succeeded = 0;
        List<ChatReasonCode> reasons = new List<ChatReasonCode>();
        peer.SendRequestWithCallback(ChatChannel.ChannelType.Public, "clan", "ticket", () => succeeded++, reasons.Add, Fail);
        FrameLoop.Run(1);
        Assert.Equal(1, succeeded);
        Assert.Equal("ticket", PhotonServer.Received[0].Parameters[2]);
        // Key 14 is true by default; the second call passes false.
        Assert.Equal(true, PhotonServer.Received[0].Parameters[14]);

        // A nonzero return code goes to the reason callback, and success is not called.
        returnCode = (short)ChatReasonCode.STR_CHAT_REASON_USER_DOES_NOT_EXIST;
        peer.SendRequestWithCallback(ChatChannel.ChannelType.Public, "clan", "ticket", () => succeeded++, reasons.Add, Fail, false);
        FrameLoop.Run(1);
        Assert.Equal(1, succeeded);
        Assert.Equal(new[] { ChatReasonCode.STR_CHAT_REASON_USER_DOES_NOT_EXIST }, reasons);

        List<Exception> errors = new List<Exception>();
        peer.SendStatusUpdate("away", "Alice", "status-1", () => { }, errors.Add);
        // Index 2, because the two earlier requests are still recorded.
        OperationRequest status = PhotonServer.Received[2];
        Assert.Equal(3, status.OperationCode);
        Assert.Equal("status-1", status.Parameters[0]);
        Assert.Equal("away", status.Parameters[8]);
        Assert.Empty(errors);

        // A status update that cannot be sent tells its caller so.
        PhotonServer.Reset();
        // The error arrives at once, without running a frame.
        peer.SendStatusUpdate("back", "Alice", "status-2", () => { }, errors.Add);
        Assert.Single(errors);
        Assert.Empty(PhotonServer.Received);
    }

    [Fact]
    public void OfflineSubscribeSendsNothingAndAnUnknownReplyIdThrows()
    {
        Start();
        ChatPeer peer = ServerConnectionSingleton.GetInstance().GetConnection();
        List<Exception> errors = new List<Exception>();
        // While offline, neither subscribe sends a request or reports an error.
        peer.SubscribeToChannel("general", errors.Add);
        peer.SubscribeToMothership(errors.Add);
        Assert.Empty(errors);
        Assert.Empty(PhotonServer.Received);

        peer = Connected();
        peer.SubscribeToChannel("general", errors.Add);
        Assert.Equal("general", Assert.Single(PhotonServer.Received).Parameters[3]);

        // A reply id that matches no pending request throws KeyNotFoundException inside the frame
        // loop, and neither callback runs.
        PhotonServer.Answer(2, request => new OperationResponse { Parameters = { { 0, "no-such-request" } } });
        int answered = 0;
        peer.SendRequestWithCallback(ChatChannel.ChannelType.Public, "clan", "ticket", () => answered++, reason => answered++, Fail);
        FrameLoop.Run(1);
        Assert.IsType<KeyNotFoundException>(Assert.Single(FrameLoop.Exceptions));
        Assert.Equal(0, answered);
    }

    [Fact]
    public void NameListRequestsGoThroughTheChatServer()
    {
        Main main = Start();
        IServiceRequestFactory factory = main.Get<IServiceRequestFactory>();
        // The name list comes back under key 18.
        PhotonServer.Answer(8, new OperationResponse { Parameters = { { 18, new[] { "Bob", "Carol" } } } });
        IList<string> names = null;
        factory.Create<NameListRequest>().SetAnswer(new ServiceAnswer<IList<string>>(loaded => names = loaded, Unexpected)).Execute();
        FrameLoop.Run(2);
        Assert.Equal(new[] { "Bob", "Carol" }, names);

        // Key 17 comes back in sof and the key 18 list in soh.
        PhotonServer.Answer(9, new OperationResponse { Parameters = { { 17, true }, { 18, new[] { "Bob", "Carol", "Dave" } } } });
        NameListAnswer added = null;
        factory.Create<UserLookupRequest, string>("Dave").SetAnswer(new ServiceAnswer<NameListAnswer>(answer => added = answer, Unexpected)).Execute();
        // The looked-up name is sent under key 2.
        Assert.Equal("Dave", PhotonServer.Received[1].Parameters[2]);
        FrameLoop.Run(1);
        Assert.True(added.sof);
        Assert.Equal(3, added.soh.Count);

        // With key 17 false, the key 8 text comes back in sog.
        PhotonServer.Answer(10, new OperationResponse { Parameters = { { 17, false }, { 8, "list locked" } } });
        NameListAnswer removed = null;
        factory.Create<NameRemovalRequest, string>("Bob").SetAnswer(new ServiceAnswer<NameListAnswer>(answer => removed = answer, Unexpected)).Execute();
        FrameLoop.Run(1);
        Assert.False(removed.sof);
        Assert.Equal("list locked", removed.sog);
    }

    [Fact]
    public void UnknownUserFailsWithItsReasonCode()
    {
        Main main = Start();
        // A nonzero return code becomes a ChatErrorBehaviour that carries the reason code and the
        // debug message.
        PhotonServer.Answer(9, new OperationResponse { ReturnCode = (short)ChatReasonCode.STR_CHAT_REASON_USER_DOES_NOT_EXIST, DebugMessage = "no such user" });
        ServiceBehaviour failure = null;
        main.Get<IServiceRequestFactory>().Create<UserLookupRequest, string>("Nobody")
            .SetAnswer(new ServiceAnswer<NameListAnswer>(answer => Assert.Fail("answered"), error => failure = error)).Execute();
        FrameLoop.Run(2);
        ChatErrorBehaviour chatError = Assert.IsType<ChatErrorBehaviour>(failure);
        Assert.Equal(ChatReasonCode.STR_CHAT_REASON_USER_DOES_NOT_EXIST, chatError.GetReasonCode());
        Assert.Equal("no such user", chatError.exceptionThrown.Message);
    }

    [Fact]
    public void ChatNameValidatorLoadsAddsRemovesAndReportsAnUnknownUser()
    {
        PhotonServer.Reset();
        SessionContext.GetInstance().SetDataCenter("Alice");
        // The answer must be queued before the context starts, because the validator loads the
        // name list during the first frames.
        PhotonServer.Answer(8, new OperationResponse { Parameters = { { 18, new[] { "Bob" } } } });
        Main main = MainContext.Start();
        FrameLoop.Run(3);
        ChatNameValidator names = main.Get<ChatNameValidator>();
        Assert.True(names.IsNameTaken("Bob"));
        Heard heard = new Heard();
        main.Get<ChatChannel>().AddListener(heard);
        CommandBinder commands = main.Get<CommandBinder>();
        string add = "/" + StringDecoder.GetString(-1602786657), remove = "/" + StringDecoder.GetString(-1602786629);

        PhotonServer.Answer(9, new OperationResponse { Parameters = { { 17, true }, { 18, new[] { "Bob", "Carol" } } } });
        // True means the command was recognised.
        Assert.True(commands.RunChatCommand(add + " Carol extra"));
        FrameLoop.Run(1);
        Assert.True(names.IsNameTaken("Carol"));
        Assert.Equal(StringDecoder.GetString(-1602786552), heard.entries[0].text);

        // A failed lookup posts its own message to the chat channel as the next entry.
        PhotonServer.Answer(9, new OperationResponse { ReturnCode = (short)ChatReasonCode.STR_CHAT_REASON_USER_DOES_NOT_EXIST });
        commands.RunChatCommand(add + " Nobody");
        FrameLoop.Run(1);
        Assert.Equal(StringDecoder.GetString(-1602786526), heard.entries[1].text);

        PhotonServer.Answer(10, new OperationResponse { Parameters = { { 17, true }, { 18, new[] { "Carol" } } } });
        commands.RunChatCommand(remove + " Bob");
        FrameLoop.Run(1);
        // Taken names follow the list the server returns, so Bob is gone once the answer lists
        // only Carol.
        Assert.False(names.IsNameTaken("Bob"));
        Assert.Equal(StringDecoder.GetString(-1602786450), heard.entries[2].text);
    }
}
