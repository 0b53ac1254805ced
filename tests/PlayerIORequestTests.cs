using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PlayerIOClient;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using UnityEngine;
using Xunit;

public class PlayerIORequestTests
{
    /// <summary>
    /// Start-up sends its own messages, which ServicesBuiltByMain counts as 8. Resetting after
    /// start keeps them out of Received here.
    /// </summary>
    static Main Start()
    {
        Main main = MainContext.Start();
        PlayerIOServer.Reset();
        return main;
    }

    static string Type(int id) { return StringDecoder.GetString(id); }

    static void Reply(string type, params object[] fields) { PlayerIOServer.Answer(type, Message.Create(type, fields)); }

    static Message Sent(string type) { return PlayerIOServer.Received.Last(m => m.Type == type); }

    static T Request<T>(Main main) where T : class { return main.Get<IServiceRequestFactory>().Create<T>(); }

    static T Request<T, D>(Main main, D dependency) where T : class { return main.Get<IServiceRequestFactory>().Create<T, D>(dependency); }

    static void Unexpected(ServiceBehaviour behaviour) { throw behaviour.exceptionThrown; }

    [Fact]
    public void AccountInfoReadsItsEightFieldsByPosition()
    {
        Main main = Start();
        Reply(Type(-1602752037), true, false, "title", "text", true, false, true, false);
        DisplayOptions options = null;
        // PlayerIO requests answer synchronously inside Execute, so no frames are run before
        // asserting.
        Request<IAccountInfoRequest>(main).SetAnswer(new ServiceAnswer<DisplayOptions>(o => options = o, Unexpected)).Execute();

        Assert.Equal(new object[] { true, false, "title", "text", true, false, true, false },
            new object[] { options.isEnabled, options.isLocked, options.title, options.description, options.isVisible, options.isHighlighted, options.isSelected, options.isFavorite });
    }

    [Fact]
    public void BalanceSendsTheAmountsAndMergesTheReplyIntoTheSessionState()
    {
        Main main = Start();
        // Entries already present are kept. Key 1 is overwritten by the reply's value.
        GameState.admb = new Dictionary<uint, uint> { { 9, 90 }, { 1, 1 } };
        string type = Type(-1602753202);
        // Reply layout: balances 100 and 5, then a pair count of 2, then the pairs (1,10) and
        // (2,20).
        Reply(type, 100u, 5u, 2u, 1u, 10u, 2u, 20u);
        BalanceAnswer answer = null;
        Request<IServiceRequestMarker, Dictionary<uint, uint>>(main, new Dictionary<uint, uint> { { 1, 3 }, { 2, 4 } })
            .SetAnswer(new ServiceAnswer<BalanceAnswer>(a => answer = a, Unexpected)).Execute();

        Message sent = Sent(type);
        // The request carries the pair count 2, then each key and value: (1,3), (2,4).
        Assert.Equal(new[] { 2u, 1u, 3u, 2u, 4u }, Enumerable.Range(0, 5).Select(i => sent.GetUInt((uint)i)));
        Assert.Equal(new[] { 100u, 5u }, answer.balances);
        Assert.Equal(new Dictionary<uint, uint> { { 1, 10 }, { 2, 20 } }, answer.amounts);
        Assert.Equal(new[] { 100u, 5u }, GameState.adlu);
        Assert.Equal(new Dictionary<uint, uint> { { 9, 90 }, { 1, 10 }, { 2, 20 } }, GameState.admb);
    }

    [Fact]
    public void RankDataIsAskedOnceThenAnsweredFromTheCache()
    {
        Main main = Start();
        // The cache is cleared so that the first request reaches the server.
        GameState.admv = null;
        Reply(Type(-1602754455), 1u, 2u, 3u);
        List<PlayerRankData> answers = new List<PlayerRankData>();
        Request<IRequestFlag>(main).SetAnswer(new ServiceAnswer<PlayerRankData>(answers.Add, Unexpected)).Execute();
        Request<IRequestFlag>(main).SetAnswer(new ServiceAnswer<PlayerRankData>(answers.Add, Unexpected)).Execute();

        Assert.Single(PlayerIOServer.Received);
        Assert.All(answers, a => Assert.Equal(new[] { 1u, 2u, 3u }, new[] { a.first, a.second, a.third }));
        // Each answer is its own copy, even though only one message was sent.
        Assert.NotSame(answers[0], answers[1]);
    }

    [Fact]
    public void ShotMaterialIndicesAreJoinedWithCommas()
    {
        Main main = Start();
        Reply("GetCubeWeaponShotMaterialIndex", 3, 0, 7, 1, 2);
        string answer = null;
        Request<IServiceRequestHandle>(main).SetAnswer(new ServiceAnswer<string>(a => answer = a, Unexpected)).Execute();

        // The values keep their order and are joined with single commas, with none trailing.
        Assert.Equal("3,0,7,1,2", answer);
    }

    [Fact]
    public void CubeWeaponCatalogReadsItsRecordsOnceAndCompletesEachRun()
    {
        Main main = Start();
        // The settings list is cleared so that the first run reads the reply.
        GameState.cubeWeaponSettingsList = null;
        // 7u is the cube id the record is filed under. The asserted order differs from the wire
        // order.
        Reply("GetSettings", 1, 7u, 12.5f, 3u, 0.25f, 30, true, 2, 0.1f, false, true, false, true,
            (uint)WeaponCategory.RailGun, 1u, 2u, 0.5f, 100f, 9.8f, true, false, 4u, true);
        List<Dictionary<CubeTypeID, CubeTypeStats>> answers = new List<Dictionary<CubeTypeID, CubeTypeStats>>();
        List<bool> completed = new List<bool>();
        for (int run = 0; run < 2; run++)
        {
            IProgressTask task = Request<IProgressTask>(main);
            task.OnComplete(completed.Add);
            task.SetAnswer(new ServiceAnswer<Dictionary<CubeTypeID, CubeTypeStats>>(answers.Add, Unexpected)).Execute();
            // isDone is already true when Execute returns, on the cached run too.
            Assert.True(task.isDone);
        }

        Assert.Single(PlayerIOServer.Received);
        Assert.Equal(new[] { true, true }, completed);
        // Reading from the second answer shows that the cached path carries the same values.
        CubeTypeStats stats = answers[1][new CubeTypeID(7)];
        Assert.Equal(new object[] { 12.5f, 3u, 0.1f, 0.25f, 30, 2, WeaponCategory.RailGun, 9.8f, 4u, true },
            new object[] { stats.damage, stats.weaponSpread, stats.rewindTime, stats.interval, stats.magazineSize, stats.reverseReloadCount, stats.weaponCategory, stats.bulletGravity, stats.bezizerSweptSegments, stats.enableFireWhileRolling });
    }

    [Fact]
    public void FusionTowerSettingsAreCachedAndEachAnswerGetsItsOwnCopy()
    {
        Main main = Start();
        GameState.FusionTowers = null;
        // Layout: a count of 2, then (id, first, second) for ids 1 and 2, then the from-minute 3
        // and the to-minute 8.
        Reply(Type(-1602871274), 2, 1u, 0.5f, 1.5f, 2u, 0.75f, 2.5f, 3f, 8f);
        List<FusionTowersData> answers = new List<FusionTowersData>();
        Request<IFusionTowersRequest>(main).SetAnswer(new ServiceAnswer<FusionTowersData>(answers.Add, Unexpected)).Execute();
        Request<IFusionTowersRequest>(main).SetAnswer(new ServiceAnswer<FusionTowersData>(answers.Add, Unexpected)).Execute();

        Assert.Single(PlayerIOServer.Received);
        Assert.Equal(2, answers.Count);
        Assert.Equal(3f, answers[1].updateBonusFromMinute);
        Assert.Equal(8f, answers[1].updateBonusToMinute);
        Assert.Equal(2.5f, answers[1].upgradeData[2].secondValue);
        // Neither the cache nor the other answer shares upgrade entries with an answer.
        Assert.NotSame(GameState.FusionTowers.upgradeData[1], answers[0].upgradeData[1]);
        Assert.NotSame(answers[0].upgradeData[1], answers[1].upgradeData[1]);
    }

    [Fact]
    public void RoomInfoIsReadInOrderAndAMissingReplyReachesTheFailedAnswer()
    {
        Main main = Start();
        ServiceBehaviour failure = null;
        // Without a registered reply the request fails at once, and the message names the missing
        // type.
        Request<IRoomInfoRequest>(main).SetAnswer(new ServiceAnswer<RoomInfo>(r => Assert.Fail("answered"), b => failure = b)).Execute();
        Assert.Equal(Type(-1602801839), failure.errorTitle);
        Assert.Equal(Type(-1602753880), failure.errorBody);
        Assert.Contains(Type(-1602753795), failure.exceptionThrown.Message);

        Reply(Type(-1602753795), 1u, 2u, 3u, 4u, (uint)GameModeType.TestMode, true, false, 12.5);
        RoomInfo room = null;
        Request<IRoomInfoRequest>(main).SetAnswer(new ServiceAnswer<RoomInfo>(r => room = r, Unexpected)).Execute();
        Assert.Equal(new object[] { 1u, 2u, 3u, 4u, GameModeType.TestMode, true, false, 12.5 },
            new object[] { room.firstValue, room.secondValue, room.thirdValue, room.fourthValue, room.gameMode, room.firstFlag, room.secondFlag, room.timeValue });
    }

    [Fact]
    public void TimedStatusIsAnsweredAsTheServerSendsIt()
    {
        Main main = Start();
        Reply(Type(-1602752142), true, 3600, false);
        StatusFlags status = default(StatusFlags);
        Request<IMessageRequest>(main).SetAnswer(new ServiceAnswer<StatusFlags>(s => status = s, Unexpected)).Execute();

        Assert.True(status.IsReady);
        Assert.Equal(3600, status.Level);
        Assert.False(status.IsLocked);
    }

    [Fact]
    public void QualityLevelsKeepNegativeLevelsApartAndAFifthMultiplierOverwritesTheFirst()
    {
        Main main = Start();
        // Two levels follow: level 1 with 5 multipliers (1 to 5), and level -1 with 1 multiplier
        // (0.5). Level 1's fifth value, 5, lands on the first key and replaces 1.
        Reply(Type(-1602751163), 2, 1, 5, 1f, 2f, 3f, 4f, 5f, -1, 1, 0.5f);
        QualityLevelsData data = null;
        Request<IQualityLevelsRequest>(main).SetAnswer(new ServiceAnswer<QualityLevelsData>(d => data = d, Unexpected)).Execute();

        AutoQualityChooser.QualityLevelData level = Assert.Single(data.levels);
        Assert.Equal(1, level.level);
        Assert.Equal(5f, level.levelMults[Type(-1602810786)]);
        Assert.Equal(4f, level.levelMults[Type(-1602810762)]);
        AutoQualityChooser.QualityLevelData negative = Assert.Single(data.negativeLevels);
        Assert.Equal(-1, negative.level);
        Assert.Equal(0.5f, negative.levelMults[Type(-1602810786)]);
    }

    [Fact]
    public void ServicesBuiltByMainLoadTheirValuesFromTheServerAtStart()
    {
        // Replies are registered before Main starts, because its services load from the server
        // during start-up.
        PlayerIOServer.Reset();
        Reply(Type(-1602751422), 40u);
        Reply("GetProfile", "pilot");
        Reply(Type(-1602754390), 7u);
        Reply("GetColorPalette", 0u);
        Main main = MainContext.Start();

        Assert.Equal("pilot", main.Get<ProfileLoader>().GetLoadedProfile().name);
        uint total = 0;
        main.Get<ITotalRPEarned>().OnTotalRPEarnedLoaded(value => total = value);
        Assert.Equal(40u, total);
        List<uint> players = new List<uint>();
        buz playerCount = main.Get<buz>();
        playerCount.AddValueListener(players.Add);
        // Only the refreshed 9 reaches the listener. The 7 loaded at start came before it was
        // added.
        Reply(Type(-1602754390), 9u);
        playerCount.RefreshValue();
        Assert.Equal(new[] { 9u }, players);
        // With the startup message, the league data and the two spawners' colour palettes.
        Assert.Equal(8, PlayerIOServer.Received.Count);
    }

    [Fact]
    public void ListenersWaitingForTheTotalRpGetTheUpdatedValueWhenTheAnswerComesLate()
    {
        PlayerIOServer.Reset();
        string type = Type(-1602751422);
        // The server answers the total later, with a push (and keeps the start-up message and
        // league data waiting, so the connection stays up).
        foreach (string waiting in new[] { type, "GetStartupMessage", "GetLeagueData" })
            PlayerIOServer.Answer(waiting, Message.Create("Later"));
        Reply("GetProfile", "pilot");
        Reply(Type(-1602754390), 7u);
        Reply("GetColorPalette", 0u);
        Main main = MainContext.Start();
        ITotalRPEarned rp = main.Get<ITotalRPEarned>();
        List<uint> loaded = new List<uint>();
        rp.OnTotalRPEarnedLoaded(loaded.Add);
        // An update made before the server answers is held back. Once the late answer arrives,
        // listeners get the updated 5, not the server's 40.
        rp.UpdateTotalRPEarned(5u);
        Assert.Empty(loaded);

        PlayerIOServer.Push(Message.Create(type, 40u));
        Assert.Equal(new[] { 5u }, loaded);
    }

    [Fact]
    public void ServicesBuiltByMainShowTheErrorWindowWhenTheServerDoesNotAnswer()
    {
        PlayerIOServer.Reset();
        // No GetProfile or total RP reply is registered, so both loads fail during start.
        Reply("GetStartupMessage", "");
        Reply("GetColorPalette", 0u);
        Main main = MainContext.Start();

        Assert.Null(main.Get<ProfileLoader>().GetLoadedProfile());
        Assert.Contains("GetProfile", ErrorWindow.Shown.exceptionThrown.Message);
        Assert.Equal(Type(-1602758389), ErrorWindow.Shown.errorBody);
        int loaded = 0;
        main.Get<ITotalRPEarned>().OnTotalRPEarnedLoaded(value => loaded++);
        // When the load failed, waiting listeners are never called.
        Assert.Equal(0, loaded);
    }

    [Fact]
    public void MachineRegistrationAnswersTheNewMachine()
    {
        Main main = Start();
        Reply("Login", 12u, 300u, true);
        MachineLoginInfo info = null;
        Request<PlayerIoServiceRequest>(main).SetAnswer(new ServiceAnswer<MachineLoginInfo>(i => info = i, Unexpected)).Execute();

        Assert.Equal(12u, info.machineId);
        Assert.Equal(300u, info.maxObjects);
        Assert.True(info.isFull);
    }

    [Fact]
    public void SessionCheckSendsTheCredentialsAndBuildAndAnswersTheServersVerdict()
    {
        Main main = Start();
        GameAssets.SettingsGA.Build = "build-3";
        string type = Type(-1602750544);
        Reply(type, false);
        SessionCredentials credentials = new SessionCredentials { upf = "user", upg = "token" };
        IRequestOptions check = Request<IRequestOptions, SessionCredentials>(main, credentials);
        // The credentials are read when the request is created, so this later change is not sent.
        credentials.upg = "changed";
        List<bool> verdicts = new List<bool>();
        List<bool> completed = new List<bool>();
        ((ITask)check).OnComplete(completed.Add);
        check.SetAnswer(new ServiceAnswer<bool>(verdicts.Add, Unexpected)).Execute();

        Message sent = Sent(type);
        Assert.Equal(new[] { "user", "token", "build-3" }, new[] { sent.GetString(0), sent.GetString(1), sent.GetString(2) });
        Assert.Equal(new[] { false }, verdicts);
        Assert.Equal(new[] { true }, completed);
    }

    [Fact]
    public void RequestSenderSendsHalfTheDurationOnceAndShowsFailures()
    {
        Main main = Start();
        string type = Type(-1602752284);
        Reply(type);
        RequestSender sender = main.Get<RequestSender>();
        // 10 is halved to 5 and sent. The second SendOnce sends nothing, and SendImmediate sends
        // 0.
        sender.SendOnce(10f);
        sender.SendOnce(4f);
        sender.SendImmediate();
        Assert.Equal(new[] { 5f, 0f }, PlayerIOServer.Received.Select(m => m.GetFloat(0)));

        // The reset removes the reply, so the next send fails and the error window shows.
        PlayerIOServer.Reset();
        sender.SendImmediate();
        Assert.Equal(Type(-1602752295), ErrorWindow.Shown.errorBody);
        Assert.Contains(type, ErrorWindow.Shown.exceptionThrown.Message);
    }

    [Fact]
    public void EntityChecksSendTheIdAndAnswerTheServersFlag()
    {
        Main main = Start();
        Reply(Type(-1602754532), true);
        Reply(Type(-1602750481), false);
        List<bool> answers = new List<bool>();
        Request<IRequestAnswer, uint>(main, 42u).SetAnswer(new ServiceAnswer<bool>(answers.Add, Unexpected)).Execute();
        Request<IAnswerProvider, uint>(main, 7u).SetAnswer(new ServiceAnswer<bool>(answers.Add, Unexpected)).Execute();

        Assert.Equal(42u, Sent(Type(-1602754532)).GetUInt(0));
        Assert.Equal(7u, Sent(Type(-1602750481)).GetUInt(0));
        Assert.Equal(new[] { true, false }, answers);
    }

    [Fact]
    public void CreateMatchRequesterSendsItsOptionsAndShowsFailures()
    {
        Main main = Start();
        Reply("CreateMatch", true);
        CreateMatchRequester requester = main.Get<CreateMatchRequester>();
        requester.RequestCreateMatch(true, false, true);
        Message sent = Sent("CreateMatch");
        Assert.Equal(new[] { true, false, true }, new[] { sent.GetBoolean(0), sent.GetBoolean(1), sent.GetBoolean(2) });

        // No CreateMatch reply is registered after the reset, so the request fails into the error
        // window.
        PlayerIOServer.Reset();
        requester.RequestCreateMatch(false, false, false);
        Assert.Contains("CreateMatch", ErrorWindow.Shown.exceptionThrown.Message);
    }

    [Fact]
    public void TexturesLoadFromTheCacheFolderThenFromMemory()
    {
        Main main = Start();
        // A unique folder keeps runs apart. It is removed in finally.
        string folder = Path.Combine(Path.GetTempPath(), "texture-test-" + Guid.NewGuid().ToString("N"));
        Application.temporaryCachePath = folder;
        try
        {
            string key = "avatar-" + Guid.NewGuid().ToString("N");
            byte[] png = { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 64, 0, 0, 0, 32 };
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(PathProvider.gwr(Type(-1602800075) + key), png);
            List<Texture2D> textures = new List<Texture2D>();
            Request<LoadTextureRequest, TextureRequest>(main, new TextureRequest(key)).SetAnswer(new ServiceAnswer<Texture2D>(textures.Add, Unexpected)).Execute();
            // The folder is deleted before the second request, so that answer can only come from
            // memory.
            Directory.Delete(folder, true);
            Request<LoadTextureRequest, TextureRequest>(main, new TextureRequest(key)).SetAnswer(new ServiceAnswer<Texture2D>(textures.Add, Unexpected)).Execute();

            Assert.Equal(new[] { 64, 64 }, textures.Select(t => t.width));
            Assert.Equal(32, textures[0].height);
            Assert.Same(textures[0], textures[1]);
            // The second request recreated the cache folder. The broken file written below relies
            // on it existing.
            Assert.True(Directory.Exists(folder));

            ServiceBehaviour failure = null;
            Request<LoadTextureRequest, TextureRequest>(main, new TextureRequest("missing")).SetAnswer(new ServiceAnswer<Texture2D>(t => Assert.Fail("answered"), b => failure = b)).Execute();
            Assert.Equal(Type(-1602758389), failure.errorBody);

            // A file that is no image answers failed and is not cached, so a good file loads later.
            string broken = "broken-" + Guid.NewGuid().ToString("N");
            string file = PathProvider.gwr(Type(-1602800075) + broken);
            File.WriteAllBytes(file, new byte[] { 1, 2, 3 });
            failure = null;
            Request<LoadTextureRequest, TextureRequest>(main, new TextureRequest(broken)).SetAnswer(new ServiceAnswer<Texture2D>(t => Assert.Fail("answered"), b => failure = b)).Execute();
            Assert.Equal(Type(-1602758389), failure.errorBody);
            // The failed load was not cached, so the same key now loads the good file.
            File.WriteAllBytes(file, png);
            Request<LoadTextureRequest, TextureRequest>(main, new TextureRequest(broken)).SetAnswer(new ServiceAnswer<Texture2D>(textures.Add, Unexpected)).Execute();
            Assert.Equal(64, textures[2].width);
        }
        finally
        {
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }
    }

    [Fact]
    public void LocalRequestsAnswerFromTheSessionConstants()
    {
        Main main = Start();
        Constants.ywb = null;
        Dictionary<string, string> answer = null;
        Request<IFetchRequest>(main).SetAnswer(new ServiceAnswer<Dictionary<string, string>>(d => answer = d)).Execute();
        // With nothing set, an empty dictionary is answered and also stored in Constants.
        Assert.Empty(answer);
        answer["key"] = "value";
        // The answer is a copy, so changing it leaves the stored dictionary empty.
        Assert.Empty(Constants.ywb);

        Constants.ServiceString = "service";
        string text = null;
        Request<ServiceTaskBase>(main).SetAnswer(new ServiceAnswer<string>(s => text = s)).Execute();
        Assert.Equal("service", text);
        // Both requests answer locally and send nothing to the server.
        Assert.Empty(PlayerIOServer.Received);
    }
}
