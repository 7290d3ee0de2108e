/*
 * Drives the game's stage loop through a test harness that loads scenes, advances simulated time
 * with Engine.Run and Engine.Frame, and taps UI buttons by handler name with Program.Tap. Checks
 * cover HUD text, dragon spawning and movement, player health, the shooting and gun switching, the
 * pause and end-of-stage menus, and saved progress. Static LevelManager counters and PlayerPrefs
 * carry state across scene loads, so tests seed them before Engine.Load to check how a stage
 * resets or reads them. Engine.log collects sound and ad events so their timing can be asserted.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class StageTests : GameTest
{
    [Fact]
    public void Stage_PlaysTheSavedStageWithItsRowAndHud()
    {
        // Left over from an earlier stage.
        LevelManager.playerHealth = 0;
        LevelManager.totalDragonsDied = 7;
        // The HUD below reads health 100 and kills 0, so loading a stage must reset these static
        // counters.
        Engine.Load("Mission1");
        LevelManager level = Find<LevelManager>();
        // One frame is needed before the HUD text is written.
        Engine.Frame();
        Assert.Equal("Stage No: 1", level.crntstgno.text);
        Assert.Equal("Player Health : 100", level.gui_playerHealth.text);
        Assert.Equal("Dragons Killed : 0", level.dragonsDead.text);
        Assert.Equal(" Dragons Remaining : 2 / 2", level.zombiesRemaining.text);
        Assert.Equal("Time Remaining : 00:19", level.timeDisplay.text);

        // The first dragon appears at 1.0 s: none at 0.96 s, one at 1.00 s.
        Engine.Run(0.96f);
        Assert.Empty(Engine.Shown<Status>());
        Engine.Run(0.04f);
        Status dragon = Assert.Single(Engine.Shown<Status>());
        Assert.Contains(dragon.gameObject.name, new[] { "Dragon2(Clone)", "Dragon3(Clone)", "Dragon4(Clone)", "Dragon5(Clone)" });
        Vector3 spawn = dragon.transform.position;
        // The spawn x is a whole number in [-2800, 1299], at a fixed height of 1500 and depth of
        // 3000.
        Assert.InRange(spawn.x, -2800, 1299);
        Assert.Equal(Math.Floor(spawn.x), spawn.x);
        Assert.Equal(1500, spawn.y);
        Assert.Equal(3000, spawn.z);
        // The second dragon appears 4 s later: one at 4.96 s, two at 5.00 s.
        Engine.Run(3.96f);
        Assert.Single(Engine.Shown<Status>());
        Engine.Run(0.04f);
        Assert.Equal(2, Engine.Shown<Status>().Count());
        // No third dragon appears after 12 more seconds. "Remaining" counts dragons not yet
        // spawned, so it reads 0 / 2 while both are alive.
        Engine.Run(12);
        Assert.Equal(2, Engine.Shown<Status>().Count());
        Assert.Equal(" Dragons Remaining : 0 / 2", level.zombiesRemaining.text);
        // After 17 s of play, the timer that showed 00:19 now shows 00:02.
        Assert.Equal("Time Remaining : 00:02", level.timeDisplay.text);

        // Stage 6 spawns every 3.8 s.
        PlayerPrefs.SetInt("CurrentStage", 6);
        Engine.Load("Mission2");
        // With a 3.8 s interval, the second dragon is due at 1.0 + 3.8 = 4.8 s: one at 4.78 s, two
        // at 4.82 s.
        Engine.Run(4.78f);
        Assert.Single(Engine.Shown<Status>());
        Engine.Run(0.04f);
        Assert.Equal(2, Engine.Shown<Status>().Count());
        Assert.Equal("Stage No: 6", Find<LevelManager>().crntstgno.text);
    }

    [Fact]
    public void Dragon_FliesToThePlayerAttacksEveryFiveSecondsAndDies()
    {
        // Sound is enabled, so sound events are written to Engine.log.
        PlayerPrefs.SetInt("SoundState", 1);
        Engine.Load("Mission1");
        // At 1.02 s, exactly one dragon exists.
        Engine.Run(1.02f);
        Status st = Find<Status>();
        Transform dragon = st.transform;
        // This is the point the dragon flies to.
        Vector3 target = new Vector3(80, 0, 100);
        Vector3 start = dragon.position;
        Engine.Run(1);
        float flown = (dragon.position - start).magnitude;
        // One second of flight covers roughly 10 to 29 units.
        Assert.InRange(flown, 9.9f, 29.1f);
        // The dragon moves straight at the target: the remaining distance shrinks by the distance
        // flown, to one decimal place.
        Assert.Equal((target - start).magnitude - flown, (target - dragon.position).magnitude, 1);
        Assert.Equal("Flying", dragon.animation.playing);
        Assert.Contains("sound wing flap", Engine.log);

        // One step short of its spot, it stops there and flames 5 s later.
        dragon.position = target + new Vector3(0, 0.1f, 0);
        // The flame is turned off so that the attack can be seen turning it back on.
        GameObject flame = GameObject.FindGameObjectWithTag("Particles");
        flame.SetActive(false);
        // Nothing happens at 4.9 s after arrival. At 5.1 s the dragon attacks once, and health
        // drops from 100 to 90.
        Engine.Run(4.9f);
        Assert.Equal(target, dragon.position);
        Assert.DoesNotContain("sound dragon attack", Engine.log);
        Assert.Equal(100, LevelManager.playerHealth);
        Engine.Run(0.2f);
        Assert.Contains("sound dragon attack", Engine.log);
        Assert.True(flame.activeSelf);
        Assert.Equal(90, LevelManager.playerHealth);

        // Zero hp is noticed on the next frame, which starts the death animation and sound.
        st.hp = 0;
        Engine.Frame();
        Assert.Equal("Dying", dragon.animation.playing);
        Assert.Contains("sound dragon die", Engine.log);
        // The dragon object is disabled about 2 s after dying: still active at 1.9 s, gone at 2.1
        // s.
        Engine.Run(1.9f);
        Assert.True(dragon.gameObject.activeInHierarchy);
        Engine.Run(0.2f);
        Assert.False(dragon.gameObject.activeInHierarchy);
    }

    [Fact]
    public void Gun_ZoomsShootsTheDragonInTheCrosshairAndSwitches()
    {
        Engine.Load("Mission1");
        Engine.Run(1.02f);
        Status dragon = Find<Status>();
        Camera cam = Camera.main;
        // The zoom button toggles the field of view between 60 and 20.
        Program.Tap("ZoomButtonPressed");
        Assert.Equal(20, cam.fieldOfView);
        Program.Tap("ZoomButtonPressed");
        Assert.Equal(60, cam.fieldOfView);

        // With the crosshair on the dragon, one shot takes hp from 100 to 50, and the hit
        // registers at the tap, before the bullet moves.
        cam.transform.LookAt(dragon.transform.position);
        Program.Tap("ButtonPressed_Fire");
        Assert.Equal(50, dragon.hp);
        Assert.Equal(0, LevelManager.totalDragonsDied);
        Transform bullet = Find<Bullet>().transform;
        Vector3 fired = bullet.position;
        Engine.Frame();
        // The spawned bullet travels along the camera's forward direction.
        Assert.True(Vector3.Dot(bullet.position - fired, cam.transform.forward) > 0);
        // The shot that kills counts; one at the dying dragon does not.
        for (int shot = 0; shot < 2; shot++)
        {
            cam.transform.LookAt(dragon.transform.position);
            Program.Tap("ButtonPressed_Fire");
        }
        // The trace is 50 → 0, which is the kill and counts 1, then → -50 at the dying dragon,
        // which still counts 1.
        Assert.Equal(-50, dragon.hp);
        Assert.Equal(1, LevelManager.totalDragonsDied);

        GunHanddle gun = Find<GunHanddle>();
        Program.Tap("GunSwitcherButtonPressed");
        // The switcher cycles through three guns: 0 → 1, then 1 → 2 → 0.
        Assert.Equal(new[] { false, true, false }, gun.guns.Select(g => g.activeSelf));
        Program.Tap("GunSwitcherButtonPressed");
        Program.Tap("GunSwitcherButtonPressed");
        Assert.Equal(new[] { true, false, false }, gun.guns.Select(g => g.activeSelf));

        // Bullets go after 2 s of real time, paused or not.
        Program.Tap("PauseButtonPressed");
        // Engine.Run still advances time with timeScale at 0.
        Engine.Run(2);
        Assert.Empty(Engine.Shown<Bullet>());
    }

    [Fact]
    public void Gun_ShotBesideTheDragonHitsNothing()
    {
        Engine.Load("Mission1");
        Engine.Run(1.02f);
        Status dragon = Find<Status>();
        // Aiming 100 units to the side misses, so hp stays 100.
        Camera.main.transform.LookAt(dragon.transform.position + new Vector3(100, 0, 0));
        Program.Tap("ButtonPressed_Fire");
        Assert.Equal(100, dragon.hp);
    }

    [Fact]
    public void Pause_FreezesTheStageAndEachMenuButtonRunsTimeAgain()
    {
        Engine.Load("Mission1");
        Engine.Run(2);
        GunButtonsManager buttons = Find<GunButtonsManager>();
        LevelManager level = Find<LevelManager>();
        Program.Tap("PauseButtonPressed");
        // Pausing shows one interstitial ad and sets timeScale to 0.
        Assert.Equal(new[] { "interstitial ad" }, Engine.log);
        Assert.Equal(0, Time.timeScale);
        Assert.False(buttons.gamePlayBtns.activeSelf);
        Assert.False(buttons.joyStickController.activeSelf);
        Assert.True(buttons.pauseMenu.activeSelf);
        string timeShown = level.timeDisplay.text;
        Engine.Run(5);
        // The timer text does not change while paused.
        Assert.Equal(timeShown, level.timeDisplay.text);
        // Tap returns false here because the fire button is hidden along with gamePlayBtns.
        Assert.False(Program.Tap("ButtonPressed_Fire"));

        Program.Tap("PauseMenuBtnPressed_Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.True(buttons.gamePlayBtns.activeSelf);
        Assert.True(buttons.joyStickController.activeSelf);
        Assert.False(buttons.pauseMenu.activeSelf);

        Program.Tap("PauseButtonPressed");
        // Replay reloads the same scene with a new LevelManager and restores timeScale to 1.
        Program.Tap("PauseMenuBtnPressed_Replay");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("Mission1", Application.loadedLevelName);
        Assert.NotSame(level, Find<LevelManager>());

        Program.Tap("PauseButtonPressed");
        Program.Tap("PauseMenuBtnPressed_Menu");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void StageEnd_AllKilledRaisesTheProgressAndTimeOrHealthGoneFails()
    {
        Engine.Load("Mission1");
        // At 5.04 s both stage-1 dragons have spawned.
        Engine.Run(5.04f);
        foreach (Status dragon in Engine.Shown<Status>().ToList())
        {
            // Two 50-damage hits kill each dragon, and killing both completes the stage.
            for (int shot = 0; shot < 2; shot++)
            {
                Camera.main.transform.LookAt(dragon.transform.position);
                Program.Tap("ButtonPressed_Fire");
            }
        }
        GunButtonsManager buttons = Find<GunButtonsManager>();
        Assert.True(buttons.gameCompletedMenu.activeSelf);
        Assert.False(buttons.gamePlayBtns.activeSelf);
        // Completing stage 1 raises the saved CurrentStage to 2 and shows one ad.
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentStage"));
        Assert.Equal(new[] { "interstitial ad" }, Engine.log);

        Program.Tap("StageFinishedMenu_NextBtn");
        Engine.Frame();
        Assert.Equal("Stage No: 2", Find<LevelManager>().crntstgno.text);
        // Stage 2 times out at 30 s: no failure at 29.9 s, failure at 30.0 s. The failure freezes
        // time and leaves progress at 2.
        Engine.Run(29.9f);
        buttons = Find<GunButtonsManager>();
        Assert.False(buttons.failedMenu.activeSelf);
        Engine.Run(0.1f);
        Assert.True(buttons.failedMenu.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentStage"));

        Program.Tap("FailedMenuBtnPressed_Replay");
        Engine.Frame();
        // Health reaching 0 fails the stage too.
        LevelManager.playerHealth = 0;
        Engine.Frame();
        Assert.True(Find<GunButtonsManager>().failedMenu.activeSelf);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void StageEnd_NextPastAMissionsLastStageLeavesTheMission()
    {
        // Each tuple holds a scene, a saved stage, that stage's dragon count and the scene Next
        // should load. Stage 10 leaves Mission1 for Mission2Menu, stage 20 leaves Mission2 for
        // MainMenu, and stage 11 stays in Mission2.
        foreach ((string scene, int stage, int dragons, string next) in new[] {
            ("Mission1", 10, 30, "Mission2Menu"), ("Mission2", 20, 60, "MainMenu"), ("Mission2", 11, 32, "Mission2") })
        {
            PlayerPrefs.SetInt("CurrentStage", stage);
            Engine.Load(scene);
            Engine.Frame();
            // Setting the kill count to the stage's dragon total completes the stage on the
            // following frame.
            LevelManager.totalDragonsDied = dragons;
            Engine.Frame();
            Program.Tap("StageFinishedMenu_NextBtn");
            Assert.Equal(next, Application.loadedLevelName);
        }
        Engine.Frame();
        // The reloaded Mission2 shows the advanced stage, 11 + 1 = 12.
        Assert.Equal("Stage No: 12", Find<LevelManager>().crntstgno.text);
    }

    [Fact]
    public void FlameFlicker_TurnsOnAt162SecondsAndOff162SecondsLater()
    {
        Engine.Load("Mission1");
        GameObject flame = Find<EnableDisbleGameObjects>().flame;
        // The flame is off at 1.6 s and on at 1.66 s, which brackets 1.62 s.
        Engine.Run(1.6f);
        Assert.False(flame.activeSelf);
        Engine.Run(0.06f);
        Assert.True(flame.activeSelf);
        // It stays on at 3.2 s and is off by 3.3 s, which brackets 1.62 s later at 3.24 s.
        Engine.Run(1.54f);
        Assert.True(flame.activeSelf);
        Engine.Run(0.1f);
        Assert.False(flame.activeSelf);
    }
}
