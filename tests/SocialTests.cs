using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;
using SocialServiceLayer.Photon;
using Svelto.ServiceLayer;
using UnityEngine;
using Xunit;

/// <summary>
/// These tests drive the social and platoon handlers against a scripted Photon server. Each test
/// starts from Connected(), so the static game state left by earlier tests is cleared first.
/// </summary>
public class SocialTests
{
    /// <summary>
    /// Short aliases keep the member status arrays in PlatoonReply calls readable.
    /// </summary>
    const QueueItem.le Idle = QueueItem.le.Idle;
    const QueueItem.le InQueue = QueueItem.le.InQueue;

    // Main with the lobby peer connected and no social state cached.
    static Main Connected()
    {
        // The context starts before the server and GameState2 statics are reset, so the reset also
        // clears whatever startup put there.
        Main main = MainContext.Start();
        PhotonServer.Reset();
        GameState2.ContentParts.Clear();
        GameState2.platoonState = new PlatoonState();
        GameState2.igz.Clear();
        // The join reply is queued before Connect so the connection can complete within the frames
        // run below.
        PhotonServer.Answer(OperationCode.JoinGame, new OperationResponse());
        NetworkConnector.GetInstance().Connect(peer => { }, e => throw e);
        FrameLoop.Run(2);
        return main;
    }

    /// <summary>
    /// The name travels under key 1 and the status under key 3. Events that only need a name send
    /// status 0.
    /// </summary>
    static void Push(SocialEventCode code, string name, int status = 0)
    {
        PhotonServer.Push(MainContext.LobbyServer, new EventData { Code = (byte)code, Parameters = { { 1, name }, { 3, status } } });
    }

    static string[] Names(IEnumerable<ContentPart> parts)
    {
        return parts.Select(part => part.GetName()).ToArray();
    }

    static string[] Members(PlatoonState platoon)
    {
        // Members are written as "name:status", so one assertion checks order, membership and
        // status together.
        return platoon.idw().Select(member => member.name + ":" + member.gkp).ToArray();
    }

    /// <summary>
    /// The reply keys match what the platoon load reads back. The first member's name is also sent
    /// under key 14.
    /// </summary>
    static OperationResponse PlatoonReply(string platoonId, string[] members, QueueItem.le[] statuses)
    {
        OperationResponse reply = new OperationResponse();
        reply.Parameters[16] = "TAG";
        reply.Parameters[17] = platoonId;
        reply.Parameters[7] = members;
        reply.Parameters[18] = statuses;
        reply.Parameters[14] = members[0];
        return reply;
    }

    /// <summary>
    /// Rethrows the service failure, so an unexpected error fails the test with the original
    /// exception.
    /// </summary>
    static void Unexpected(ServiceBehaviour behaviour) { throw behaviour.exceptionThrown; }

    [Fact]
    public void FriendInviteEventsUpdateTheFriendListAndHandListenersTheList()
    {
        Main main = Connected();
        List<NamedItemList> heard = new List<NamedItemList>();
        List<string[]> lists = new List<string[]>();
        Action<NamedItemList> listener = update => { heard.Add(update); lists.Add(Names(update.parts)); };
        main.Get<FriendInviteEventHandler>().AddInviteListener(listener);
        main.Get<FriendInviteCancelledHandler>().AddCallback(listener);
        main.Get<FriendInviteDeclinedListener>().RegisterCallback(listener);

        Push(SocialEventCode.FriendInviteReceived, "alice");
        Push(SocialEventCode.FriendInviteReceived, "bob");
        Push(SocialEventCode.FriendInviteReceived, "carol");
        FrameLoop.Run(1);
        Assert.Equal(new[] { "alice", "bob", "carol" }, Names(GameState2.ContentParts));

        Push(SocialEventCode.FriendInviteCancelled, "alice");
        Push(SocialEventCode.FriendInviteDeclined, "carol");
        FrameLoop.Run(1);
        Assert.Equal(new[] { "bob" }, Names(GameState2.ContentParts));
        // Notifications arrive in push order across all three handlers.
        Assert.Equal(new[] { "alice", "bob", "carol", "alice", "carol" }, heard.Select(update => update.name));
        Assert.Equal(new[] { "alice", "bob" }, lists[1]);
        Assert.Equal(new[] { "bob", "carol" }, lists[3]);
        Assert.Equal(new[] { "bob" }, lists[4]);
        // The listeners get a view of the live list, not a copy.
        Assert.Equal(new[] { "bob" }, Names(heard[0].parts));
    }

    [Fact]
    public void ARepeatedInviteKeepsOneEntryAndACancelForAnUnknownNameStillNotifies()
    {
        Main main = Connected();
        List<NamedItemList> heard = new List<NamedItemList>();
        main.Get<FriendInviteEventHandler>().AddInviteListener(heard.Add);
        main.Get<FriendInviteCancelledHandler>().AddCallback(heard.Add);

        Push(SocialEventCode.FriendInviteReceived, "alice");
        Push(SocialEventCode.FriendInviteReceived, "alice");
        Push(SocialEventCode.FriendInviteCancelled, "zed");
        FrameLoop.Run(1);

        Assert.Equal(new[] { "alice" }, Names(GameState2.ContentParts));
        Assert.Equal(new[] { "alice", "alice", "zed" }, heard.Select(update => update.name));
    }

    [Fact]
    public void FriendRemovalRequestsChangeTheListOnlyAfterASuccessfulReply()
    {
        Main main = Connected();
        GameState2.ContentParts.Add(new ContentPart("alice", bck.InviteReceived));
        GameState2.ContentParts.Add(new ContentPart("bob", bck.InviteReceived));
        IServiceRequestFactory requests = main.Get<IServiceRequestFactory>();

        // The reply is queued before Execute so it is ready on the next tick.
        PhotonServer.Answer(3, new OperationResponse());
        IList<ContentPart> answered = null;
        requests.Create<fi, string>("alice").SetAnswer(new ServiceAnswer<IList<ContentPart>>(list => answered = list, Unexpected)).Execute();
        // Nothing is removed before the reply arrives.
        Assert.Equal(2, GameState2.ContentParts.Count);
        FrameLoop.Run(1);
        Assert.Equal(new[] { "bob" }, Names(answered));
        OperationRequest sent = Assert.Single(PhotonServer.Received, request => request.OperationCode == 3);
        Assert.Equal("alice", sent.Parameters[1]);

        // Operation 5 removes an entry the same way; a failing reply leaves the list as it is.
        ServiceBehaviour failure = null;
        // No reply is queued for operation 5 here, so the request fails and "bob" stays listed.
        requests.Create<IChannelListRequest, string>("bob").SetAnswer(new ServiceAnswer<IList<ContentPart>>(list => Assert.Fail("answered"), behaviour => failure = behaviour)).Execute();
        FrameLoop.Run(1);
        Assert.Contains("No answer", failure.exceptionThrown.Message);
        Assert.Equal(new[] { "bob" }, Names(GameState2.ContentParts));

        PhotonServer.Answer(5, new OperationResponse());
        requests.Create<IChannelListRequest, string>("bob").SetAnswer(new ServiceAnswer<IList<ContentPart>>(list => answered = list, Unexpected)).Execute();
        FrameLoop.Run(1);
        // "bob" was the last entry, so a successful removal leaves the list empty.
        Assert.Empty(answered);
    }

    [Fact]
    public void PlatoonLoadAndSocialEventsUpdateThePlatoonAndTheQueueMonitor()
    {
        Main main = Connected();
        List<ConnectionState> states = new List<ConnectionState>();
        main.Get<BuildQueueMonitor>().StateChanged += states.Add;
        // Accepting p1's invite removes p1 from igz and leaves p2.
        GameState2.igz.AddRange(new[] { "p1", "p2" });

        // Accepting an invite loads the inviter's platoon.
        PhotonServer.Answer(11, PlatoonReply("p1", new[] { "me", "alice", "bob" }, new[] { InQueue, Idle, Idle }));
        GameService service = main.Get<GameService>();
        service.AcceptPlatoonInvite("alice");
        // The service stays busy until the reply is handled on the next frame.
        Assert.True(service.IsBusy());
        FrameLoop.Run(1);
        Assert.False(service.IsBusy());
        // The inviter's name, not the platoon id, is sent under key 17.
        Assert.Equal("alice", PhotonServer.Received.Last().Parameters[17]);
        Assert.Equal("p1", GameState2.platoonState.idr());
        Assert.Equal(new[] { "me:InQueue", "alice:Idle", "bob:Idle" }, Members(GameState2.platoonState));
        Assert.Equal(new[] { "p2" }, GameState2.igz);

        main.Get<AppEventHub>().RaiseMatchmakingChanged(true);
        Push(SocialEventCode.PlatoonMemberStatusChanged, "alice", (int)InQueue);
        Push(SocialEventCode.PlatoonMemberLeft, "bob");
        FrameLoop.Run(1);
        Assert.Equal(new[] { "me:InQueue", "alice:InQueue" }, Members(GameState2.platoonState));

        main.Get<AppEventHub>().RaiseMatchmakingChanged(false);
        Push(SocialEventCode.KickedFromPlatoon, null);
        FrameLoop.Run(1);
        Assert.False(GameState2.platoonState.idx());
        Assert.Empty(GameState2.platoonState.idw());
        Assert.Equal(new[] { ConnectionState.Waiting, ConnectionState.Searching, ConnectionState.Ready, ConnectionState.Waiting, ConnectionState.Idle }, states);
    }

    [Fact]
    public void AOneMemberPlatoonStaysIdleAndListenersGetACopy()
    {
        Main main = Connected();
        List<ConnectionState> states = new List<ConnectionState>();
        main.Get<BuildQueueMonitor>().StateChanged += states.Add;
        GameState2.platoonState = new PlatoonState("TAG", "p1", "me");
        GameState2.platoonState.idz(new QueueItem("me", Idle));
        List<PlatoonState> heard = new List<PlatoonState>();
        main.Get<PlatoonMemberStatusEventHandler>().AddListener(heard.Add);

        main.Get<AppEventHub>().RaiseMatchmakingChanged(true);
        Push(SocialEventCode.PlatoonMemberStatusChanged, "me", (int)InQueue);
        FrameLoop.Run(1);
        // Whatever this call does to the listener's copy, the shared platoon keeps its member, as
        // the next assertion shows.
        heard[0].iea("me");

        Assert.Equal(new[] { "me:InQueue" }, Members(GameState2.platoonState));
        Assert.Empty(states);
    }

    [Fact]
    public void LeavingThePlatoonResetsItOnlyWhenItIsStillThePlatoonThatWasLeft()
    {
        Main main = Connected();
        PhotonServer.Answer(13, new OperationResponse());
        InvokeServiceCommand leave = new InvokeServiceCommand();
        main.container.Inject(leave);

        GameState2.platoonState = new PlatoonState("TAG", "p1", "me");
        leave.Execute();
        FrameLoop.Run(1);
        Assert.False(GameState2.platoonState.idx());
        // The leave request carries no parameters.
        Assert.Null(PhotonServer.Received.Last().Parameters);

        GameState2.platoonState = new PlatoonState("TAG", "p1", "me");
        leave.Execute();
        // The platoon is replaced before the reply is handled, so the reset is skipped and p2
        // survives.
        GameState2.platoonState = new PlatoonState("TAG", "p2", "me");
        FrameLoop.Run(1);
        Assert.Equal("p2", GameState2.platoonState.idr());
    }

    [Fact]
    public void APlatoonInviteIsShownOnALaterTickAndItsAnswerReachesThePlatoonService()
    {
        Main main = Connected();
        PlatoonInviteController invites = main.Get<PlatoonInviteController>();
        PlatoonInvitePopup popup = new GameObject("PlatoonInvitePopup").AddComponent<PlatoonInvitePopup>();
        popup.gameObject.SetActive(false);
        invites.SetPopup(popup);
        invites.Activate();

        // The popup stays hidden until the next tick.
        invites.BeginInvite("alice");
        Assert.False(popup.gameObject.activeSelf);
        FrameLoop.Run(1);
        Assert.True(popup.gameObject.activeSelf);
        Assert.Equal("alice", popup.InviterName);

        // Declining drops the open invite on the server.
        GameState2.igz.AddRange(new[] { "alice", "bob" });
        PhotonServer.Answer(12, new OperationResponse());
        invites.Decline();
        invites.HidePopup();
        FrameLoop.Run(1);
        // Declining sends the inviter's name under key 17 and drops that name from igz.
        Assert.Equal("alice", PhotonServer.Received.Last().Parameters[17]);
        Assert.Equal(new[] { "bob" }, GameState2.igz);
        Assert.False(popup.gameObject.activeSelf);

        invites.BeginInvite("bob");
        FrameLoop.Run(1);
        PhotonServer.Answer(11, PlatoonReply("bob", new[] { "bob", "me" }, new[] { Idle, Idle }));
        // Accepting loads the inviter's platoon and removes the last remaining name from igz.
        invites.Accept();
        FrameLoop.Run(1);
        Assert.Equal("bob", GameState2.platoonState.idr());
        Assert.Empty(GameState2.igz);
    }

    [Fact]
    public void AnInviteWaitsForActivationAndTheServiceAndASecondOneIsDropped()
    {
        Main main = Connected();
        PlatoonInviteController invites = main.Get<PlatoonInviteController>();
        PlatoonInvitePopup popup = new GameObject("PlatoonInvitePopup").AddComponent<PlatoonInvitePopup>();
        popup.gameObject.SetActive(false);
        invites.SetPopup(popup);

        invites.BeginInvite("alice");
        // "alice" is still waiting, so "bob" is dropped.
        invites.BeginInvite("bob");
        FrameLoop.Run(1);
        Assert.False(popup.gameObject.activeSelf);

        // The leave request is answered after this frame's tick, so the invite shows a tick later.
        PhotonServer.Answer(13, new OperationResponse());
        main.Get<GameService>().fje();
        invites.Activate();
        FrameLoop.Run(1);
        Assert.False(popup.gameObject.activeSelf);
        FrameLoop.Run(1);
        Assert.Equal("alice", popup.InviterName);

        // Giving the controller a popup forgets the invite that waits.
        invites.Ignore();
        invites.BeginInvite("carol");
        // "carol" is forgotten here, so the popup still shows "alice".
        invites.SetPopup(popup);
        FrameLoop.Run(1);
        Assert.Equal("alice", popup.InviterName);
    }
}
