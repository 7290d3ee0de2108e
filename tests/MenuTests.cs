/*
 * Drives the menu scenes and the console entry point, checking widget values, camera volume, saved
 * preferences and the engine log. Each test inherits a cleared preferences file and log, loads a
 * scene by name, taps buttons by handler name or presses keys, and advances time in frames of 0.02
 * s. Start runs Main on typed commands through redirected console input and output and returns
 * what it printed, so a second call can check that a choice survives a restart.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void LoadingScreen_RisesFiveToNineEachSecondThenLoadsMainMenu()
    {
        Engine.Load("LoadingScreen");
        LoadingScreen screen = Find<LoadingScreen>();
        // 49 frames, just under a second: the label has not changed yet.
        Engine.Run(0.98f);
        Assert.Equal("0 %", screen.loadingValue.text);
        float last = 0;
        int ticks = 0;
        // Each pass runs 50 frames; the loop stops on the frame the scene switches to MainMenu.
        for (Engine.Run(1); Application.loadedLevelName == "LoadingScreen"; Engine.Run(1))
        {
            float value = float.Parse(screen.loadingValue.text.Replace(" %", ""));
            Assert.InRange(value - last, 5, 9);
            // The slider holds the label's percent as a fraction, e.g. 37 % gives 0.37.
            Assert.Equal(value / 100, screen.loading.sliderValue);
            last = value;
            ticks++;
        }
        Assert.InRange(ticks, 11, 19);
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void MenuSettings_ButtonsFlipSpriteAndVolumeAndTheChoiceIsKept()
    {
        Engine.Load("MainMenu");
        MainMenu menu = Find<MainMenu>();
        Assert.Equal("music_on", menu.musicBtn.spriteName);
        Assert.Equal("sound", menu.soundBtn.spriteName);
        Assert.Equal(1, Camera.main.audio.volume);

        Assert.True(Program.Tap("ButtonPressed_MainMenu_Music"));
        Assert.True(Program.Tap("ButtonPressed_MainMenu_Sound"));
        // The sound button's click plays before sound goes off.
        Assert.Equal(new[] { "interstitial ad", "sound click", "interstitial ad", "sound click" }, Engine.log);
        Assert.Equal("music_off", menu.musicBtn.spriteName);
        Assert.Equal("mute", menu.soundBtn.spriteName);
        Assert.Equal(0, Camera.main.audio.volume);

        // A reload builds a new MainMenu, so the kept state can only come from the saved
        // preferences.
        Engine.Load("MainMenu");
        menu = Find<MainMenu>();
        Assert.Equal("music_off", menu.musicBtn.spriteName);
        Assert.Equal("mute", menu.soundBtn.spriteName);
        Assert.Equal(0, Camera.main.audio.volume);
        Engine.log.Clear();
        Program.Tap("ButtonPressed_MainMenu_Music");
        // Sound is still off from before the reload, so no click is logged.
        Assert.Equal(new[] { "interstitial ad" }, Engine.log);
        Assert.Equal("music_on", menu.musicBtn.spriteName);
        Assert.Equal(1, Camera.main.audio.volume);
        Assert.Equal(1, PlayerPrefs.GetInt("MusicState"));
    }

    [Fact]
    public void MenuSettings_SavedValueOtherThanZeroOrOneLeavesSpriteAndVolume()
    {
        // 2 is neither on nor off, so the defaults stay.
        PlayerPrefs.SetInt("MusicState", 2);
        PlayerPrefs.SetInt("SoundState", 2);
        Engine.Load("MainMenu");
        MainMenu menu = Find<MainMenu>();
        Assert.Equal("music_on", menu.musicBtn.spriteName);
        Assert.Equal("sound", menu.soundBtn.spriteName);
        Assert.Equal(1, Camera.main.audio.volume);
    }

    [Fact]
    public void Play_WithSoundOnLoadsMission1MenuAfterTheClick()
    {
        Engine.Load("MainMenu");
        Program.Tap("ButtonPressed_MainMenu_Play");
        Assert.Equal(new[] { "interstitial ad", "sound click" }, Engine.log);
        // 12 frames do not load the next scene; 3 more, 0.3 s in all, do.
        Engine.Run(0.24f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Engine.Run(0.06f);
        Assert.Equal("Mission1Menu", Application.loadedLevelName);
    }

    [Fact]
    public void Play_WithSoundOffLoadsMission1MenuAtOnce()
    {
        PlayerPrefs.SetInt("SoundState", 0);
        Engine.Load("MainMenu");
        Program.Tap("ButtonPressed_MainMenu_Play");
        Assert.Equal(new[] { "interstitial ad" }, Engine.log);
        // No wait follows: the scene changes within the one frame Tap runs.
        Assert.Equal("Mission1Menu", Application.loadedLevelName);
    }

    [Fact]
    public void ShareRateUsMoreGames_ReachTheShareSheetAndTheStoreWithAClick()
    {
        Engine.Load("MainMenu");
        Program.Tap("ButtonPressed_MainMenu_Share");
        Program.Tap("ButtonPressed_MainMenu_RateUs");
        Program.Tap("ButtonPressed_MainMenu_MoreGames");
        Assert.Equal(new[] {
            "sound click", "share sheet: \"\" \"\" \"\"",
            "sound click", "opened https://store.example/apps/details?id=com.example.dragon.sniper.hunter.free&hl=en",
            "sound click", "opened https://store.example/apps/developer?id=Example%20Games&hl=en" }, Engine.log);
    }

    [Fact]
    public void Escape_QuitsTheGame()
    {
        Engine.Load("MainMenu");
        // A frame without the key leaves the game running.
        Engine.Frame();
        Assert.False(Engine.quit);
        Engine.Press(KeyCode.Escape);
        Engine.Frame();
        Assert.True(Engine.quit);
    }

    [Fact]
    public void Start_PlaysTypedCommandsAndKeepsTheChoiceAfterARestart()
    {
        // wait 21 outlasts the loading screen; fly gives the usage line; after key Escape quits,
        // wait 1 is never read.
        string first = Start("wait 21\ntap ButtonPressed_MainMenu_Music\ntap ButtonPressed_Fire\nfly\nkey Escape\nwait 1\n");
        Assert.StartsWith("[LoadingScreen] time scale 1\n", first);
        Assert.Contains("[MainMenu] time scale 1\n  sprites: music_off | sound\n", first);
        Assert.Contains("  since the last command: interstitial ad | sound click\n", first);
        Assert.Contains("ButtonPressed_Fire is not on screen\n", first);
        Assert.Contains("commands: wait S | tap NAME | key Escape | aim X Y Z | load NAME\n", first);
        Assert.EndsWith("  since the last command: quit\n", first);

        // A second run, with the same preferences file, shows the saved music_off.
        Assert.Contains("sprites: music_off | sound", Start("load MainMenu\n"));
    }

    static string Start(string input)
    {
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetIn(new StringReader(input));
        Console.SetOut(output);
        // The previous run ended with quit set, which would stop Main before its first read.
        Engine.quit = false;
        Program.Main();
        Console.SetOut(console);
        return output.ToString();
    }
}
