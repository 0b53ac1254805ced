using System;
using System.Collections.Generic;
using System.Linq;
using Fabric;
using Rewired;
using UnityEngine;
using Xunit;

public class SettingsTests
{
    /// <summary>
    /// PlayerPrefs keys the audio settings read and save.
    /// </summary>
    static readonly string MusicKey = StringDecoder.GetString(-1602768503);
    static readonly string SfxKey = StringDecoder.GetString(-1602768477);
    static readonly string FirstToggleKey = StringDecoder.GetString(-1602768419);
    static readonly string SecondToggleKey = StringDecoder.GetString(-1602768440);

    [Fact]
    public void RemoteLoggerStaysOffWithThePlaceholderLogHost()
    {
        string host;
        Assert.True(SettingsLookup.TryGetSetting(StringDecoder.GetString(-1602797764), out host));
        // The setting exists, but with this value nothing is sent.
        Assert.Equal("-1602797738", host);

        Dictionary<string, string> data = new Dictionary<string, string>();
        RemoteLogger.LogErrorWithData("failed", "context", "trace", data);
        RemoteLogger.LogException(new InvalidOperationException("failed"));
        // Off: nothing configured log4net, and the caller's data was not touched.
        Assert.False(log4net.LogManager.GetRepository(typeof(RemoteLogger).Assembly).Configured);
        // The caller's dictionary was not modified.
        Assert.Empty(data);
    }

    [Fact]
    public void SettingsLookupAnswersFromItsDefaultsAndRefusesOtherTypesAndUnknownKeys()
    {
        string value;
        Assert.True(SettingsLookup.TryGetSetting(StringDecoder.GetString(-1602798098), out value));
        Assert.Equal("-1602798073", value);
        int number;
        // Asking for the setting as an int throws; Assert.Throws requires exactly Exception, not a
        // subclass.
        Assert.Throws<Exception>(() => SettingsLookup.TryGetSetting(StringDecoder.GetString(-1602798098), out number));
        Assert.False(SettingsLookup.TryGetSetting("no such setting", out value));
        // On a miss the out value is null.
        Assert.Null(value);
    }

    [Fact]
    public void ErrorLogLabelReadsAsItsLocalizedPrefixAndCodeAndCannotBeSelected()
    {
        LocalizedLabel label = new LocalizedLabel("E42");
        // The text is the prefix, a space, then the code.
        Assert.Equal("-1602870460 E42", label.ToString());
        Assert.False(label.IsSelectable());
        Assert.True(new StandardErrorWindowLogEvent("E42").IsSelectable());
    }

    [Fact]
    public void AudioSettingsLoadFromPlayerPrefsTellTheirListenersAndSave()
    {
        // Clears the prefs, so every value not set here comes from the defaults.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetFloat(MusicKey, 0.8f);
        PlayerPrefs.SetInt(SecondToggleKey, 1);
        AudioSettings audio = MainContext.Start().Get<AudioSettings>();
        Assert.Equal(0.8f, audio.GetMusicVolume());
        // The effects volume defaults to 0.5 and the first toggle to off.
        Assert.Equal(0.5f, audio.GetSfxVolume());
        Assert.False(audio.GetFirstToggle());
        Assert.True(audio.GetSecondToggle());

        List<string> heard = new List<string>();
        audio.AddVolumeListener((music, sfx, first) => heard.Add(music + " " + sfx + " " + first));
        audio.SetValues(0.2f, 0.3f, true, false);
        // Listeners hear music, effects and the first toggle; the second toggle is not passed.
        Assert.Equal(new[] { "0.2 0.3 True" }, heard);
        // SetValues writes nothing to PlayerPrefs until Save.
        Assert.False(PlayerPrefs.HasKey(FirstToggleKey));

        audio.Save();
        AudioSettings reloaded = MainContext.Start().Get<AudioSettings>();
        Assert.Equal(0.2f, reloaded.GetMusicVolume());
        Assert.Equal(0.3f, reloaded.GetSfxVolume());
        Assert.True(reloaded.GetFirstToggle());
        Assert.False(reloaded.GetSecondToggle());
        // PlayerPrefs is shared, so it is cleared for the other tests.
        PlayerPrefs.DeleteAll();
    }

    [Fact]
    public void AudioLanguageFollowsTheUiLanguageUntilTheFrameworkIsDestroyed()
    {
        Localization.language = "English";
        Main main = MainContext.Start();
        Assert.Equal("English", FabricManager.Instance.Language);
        Localization.language = "French";
        Assert.Equal("French", FabricManager.Instance.Language);

        UnityEngine.Object.Destroy(main.gameObject);
        // Destroy takes effect at the end of the frame, so a frame must run first.
        FrameLoop.RunFrame();
        Localization.language = "German";
        Assert.Equal("French", FabricManager.Instance.Language);
        // Puts the language back for the other tests.
        Localization.language = "English";
    }

    [Fact]
    public void KeyBindingListHoldsTheTableActionsOfACategoryInTableOrder()
    {
        string[] names = StringTable2.KeyNames;
        ReInput.mapping.AddActionCategory(new InputCategory(0, "Driving"));
        ReInput.mapping.AddActionCategory(new InputCategory(1, "Building"));
        // Ids run backwards so the table order, not the id order, shows.
        for (int i = 0; i < names.Length; i++)
            ReInput.mapping.AddAction(new InputAction(names.Length - i, names[i], i % 2));
        ReInput.mapping.AddAction(new InputAction(100, "Not in the table", 0));
        PlayerInput input = PlayerInput.GetInstance();

        Assert.Equal(new[] { "Driving", "Building" }, input.GetActionCategories().Take(2).Select(c => c.name));
        string[] building = input.GetActions(1).Select(a => a.name).ToArray();
        Assert.Equal(names.Where((name, i) => i % 2 == 1), building);
        // Actions not in the table are left out of the list.
        Assert.DoesNotContain("Not in the table", input.GetActions(0).Select(a => a.name));

        // Id names.Length is names[0]; id names.Length - 1 is names[1].
        ReInput.players.GetPlayer(0).SetAxis(names.Length, 0.75f);
        ReInput.players.GetPlayer(0).SetButton(names.Length - 1, true);
        Assert.Equal(0.75f, input.GetAxis(names[0]));
        Assert.True(input.IsButtonDown(names[1]));
        // Buttons can also be read by id.
        Assert.True(input.IsButtonHeld(names.Length - 1));
        Assert.False(input.IsButtonUp(names[1]));
    }

    [Fact]
    public void ControllerListenersHearConnectionsUntilRemoved()
    {
        PlayerInput input = PlayerInput.GetInstance();
        int connected = 0, disconnected = 0;
        Action onConnected = () => connected++;
        Action onDisconnected = () => disconnected++;
        input.AddConnectedListener(onConnected);
        input.AddDisconnectedListener(onDisconnected);
        ControllerStatusChangedEventArgs pad = new ControllerStatusChangedEventArgs(1, "Pad");
        ReInput.NotifyControllerConnected(pad);
        ReInput.NotifyControllerDisconnected(pad);

        input.RemoveConnectedListener(onConnected);
        input.RemoveDisconnectedListener(onDisconnected);
        ReInput.NotifyControllerConnected(pad);
        ReInput.NotifyControllerDisconnected(pad);
        // The second pair of notifications came after removal and was not heard.
        Assert.Equal(1, connected);
        Assert.Equal(1, disconnected);
    }
}
