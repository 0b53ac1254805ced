using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;
using Svelto.ServiceLayer;
using UnityEngine;
using Xunit;

public class PhotonRequestTests
{
    /// <summary>Starts Main with a lobby that lets the client in.</summary>
    static Main Start()
    {
        Main main = MainContext.Start();
        PhotonServer.Reset();
        PhotonServer.Answer(OperationCode.JoinGame, new OperationResponse());
        return main;
    }

    static T Request<T>(Main main) where T : class { return main.Get<IServiceRequestFactory>().Create<T>(); }

    static T Request<T, D>(Main main, D dependency) where T : class { return main.Get<IServiceRequestFactory>().Create<T, D>(dependency); }

    static void Unexpected(ServiceBehaviour behaviour) { throw behaviour.exceptionThrown; }

    /// <summary>
    /// Takes the latest request with that code, so earlier sends of the same operation are ignored.
    /// </summary>
    static OperationRequest Sent(byte code) { return PhotonServer.Received.Last(r => r.OperationCode == code); }

    [Fact]
    public void AutoRegenSettingsAreAskedOnceAndTheCachedInstanceAnswersAfter()
    {
        Main main = Start();
        // The cached settings are cleared so that the first request has to reach the server.
        GameState.AutoRegenHealthSettings = null;
        byte[] settings = { 4, 8, 15 };
        PhotonServer.Answer(35, new OperationResponse { Parameters = { { 37, settings } } });
        List<AutoRegenHealthSettingsData> answers = new List<AutoRegenHealthSettingsData>();
        for (int i = 0; i < 2; i++)
        {
            Request<IAutoRegenHealthRequest>(main).SetAnswer(new ServiceAnswer<AutoRegenHealthSettingsData>(answers.Add, Unexpected)).Execute();
            FrameLoop.Run(2);
        }

        // Only one operation 35 goes out. The second request is answered from the cache with the
        // same instance.
        Assert.Single(PhotonServer.Received, r => r.OperationCode == 35);
        Assert.Equal(settings, answers[0].data);
        Assert.Same(answers[0], answers[1]);
    }

    [Fact]
    public void PlayerIdSelectionSendsTheIdAndKeepsItAsTheSelectedOne()
    {
        Main main = Start();
        PhotonServer.Answer(44, new OperationResponse());
        PlayerIdData selected = new PlayerIdData(17);
        PlayerIdData answer = null;
        Request<IPlayerIdRequest, PlayerIdData>(main, selected).SetAnswer(new ServiceAnswer<PlayerIdData>(a => answer = a, Unexpected)).Execute();
        FrameLoop.Run(2);

        Assert.Equal(17, Sent(44).Parameters[48]);
        Assert.Same(selected, answer);
        // The selected id is also stored in GameState as a uint.
        Assert.Equal(new[] { 17u }, GameState.adln);
    }

    [Fact]
    public void CubeDatabaseVersionIsReadFromItsTableThenAnsweredFromTheCache()
    {
        Main main = Start();
        // The cached version is cleared so that the first run reads the table.
        GameState.adnf = null;
        // The version is read from the "Version" entry of the "CubeDB" table. 3.5 is exact as a
        // float, so the comparison is exact.
        Dictionary<string, ExitGames.Client.Photon.Hashtable> tables = new Dictionary<string, ExitGames.Client.Photon.Hashtable>
        {
            { "CubeDB", new ExitGames.Client.Photon.Hashtable { { "Version", 3.5 } } }
        };
        PhotonServer.Answer(34, new OperationResponse { Parameters = { { 36, tables } } });
        List<float> versions = new List<float>();
        List<bool> completed = new List<bool>();
        for (int i = 0; i < 2; i++)
        {
            bjt request = Request<bjt>(main);
            request.OnComplete(completed.Add);
            request.SetAnswer(new ServiceAnswer<gd>(v => versions.Add(v.version), Unexpected)).Execute();
            FrameLoop.Run(2);
            // isDone and OnComplete are set on the cached run as well as the first one.
            Assert.True(request.isDone);
        }

        Assert.Single(PhotonServer.Received, r => r.OperationCode == 34);
        Assert.Equal(new[] { 3.5f, 3.5f }, versions);
        Assert.Equal(new[] { true, true }, completed);
    }

    [Fact]
    public void IdRequestSendsTheIdAndAnswersTheIdInTheReply()
    {
        Main main = Start();
        PhotonServer.Answer(39, new OperationResponse { Parameters = { { 43, 250 } } });
        uint answer = 0;
        Request<IIdInjectable, uint>(main, 12u).SetAnswer(new ServiceAnswer<uint>(a => answer = a, Unexpected)).Execute();
        FrameLoop.Run(2);

        // The uint dependency goes out as an int, because a boxed uint would not equal 12.
        Assert.Equal(12, Sent(39).Parameters[43]);
        Assert.Equal(250u, answer);
    }

    [Fact]
    public void FailingReplyReachesTheFailedAnswer()
    {
        Main main = Start();
        // Any nonzero return code takes the failed path, with the server's DebugMessage as the
        // exception message.
        PhotonServer.Answer(39, new OperationResponse { ReturnCode = 3, DebugMessage = "unknown id" });
        ServiceBehaviour failure = null;
        Request<IIdInjectable, uint>(main, 12u).SetAnswer(new ServiceAnswer<uint>(a => Assert.Fail("answered"), b => failure = b)).Execute();
        FrameLoop.Run(2);

        Assert.Equal(StringDecoder.GetString(-1602800032), failure.errorTitle);
        Assert.Equal(StringDecoder.GetString(-1602757859), failure.errorBody);
        Assert.Equal("unknown id", failure.exceptionThrown.Message);
    }

    [Fact]
    public void PlayerDataIsPublishedAndSentAsOneParameterThroughTheDataProvider()
    {
        Main main = Start();
        PhotonServer.Answer(25, new OperationResponse());
        Dictionary<string, object> data = new Dictionary<string, object> { { "level", 3 } };
        int answered = 0;
        IRequestInjectable request = Request<IRequestInjectable, Dictionary<string, object>>(main, data);
        request.SetAnswer(new ServiceAnswer<ServerCallResult>(r => answered++, Unexpected)).Execute();
        FrameLoop.Run(2);

        // The same dictionary instance is published and sent in parameter 30. It is not copied.
        Assert.Same(data, GameState2.callbackParameters);
        Assert.Same(data, Sent(25).Parameters[30]);
        Assert.Equal(1, answered);
        // The data source stays connected after a successful call.
        Assert.True(DataProvider.GetInstance().GetDataSource().IsConnected());
    }
}
