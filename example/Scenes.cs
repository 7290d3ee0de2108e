/*
 * Builds each scene's objects in code and registers the builders by name; Engine.Load clears the
 * old scene, runs the builder, then wakes the new scripts. Every new GameObject joins the scene at
 * once, so the builders only make objects and wire fields; Prefab takes an object back out so
 * Instantiate can copy it. Buttons carry their handler name as object name and send it to a
 * target: UI Root in MainMenu, or the Level Manager object in a stage, whose LevelManager and
 * button manager scripts both receive it.
 */
using UnityEngine;

/// <summary>
/// The game's scenes, built in code the way the game's build holds them: just the objects the
/// scripts look up or have as fields. Clips and animations are blank placeholders.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // The list order fixes each scene's index for LoadLevel(int): LoadingScreen 0, MainMenu 1,
        // and so on up to Mission2 at 5.
        Engine.Register(("LoadingScreen", Loading), ("MainMenu", Menu), ("Mission1Menu", () => Ad()), ("Mission2Menu", () => Ad()),
            ("Mission1", Stage<GunButtonsManager>), ("Mission2", Stage<GunManager2>));
    }

    static void Loading()
    {
        LoadingScreen screen = Add<LoadingScreen>("Loading Screen");
        screen.loading = Add<UISlider>("Loading Slider");
        screen.loadingValue = Add<UILabel>("Loading Value");
    }

    static void Menu()
    {
        MainCamera();
        Ad();
        GameObject ui = new GameObject("UI Root");
        MainMenu menu = ui.AddComponent<MainMenu>();
        // A second camera with no tag, so Camera.main still finds Main Camera.
        menu.cam2D = ui.AddComponent<Camera>();
        ui.AddComponent<AudioSource>();
        menu.clickBtn = new AudioClip { name = "click", length = 0.3f };
        // The sprite sits on the button object itself, so MainMenu can flip the shown sprite name.
        menu.musicBtn = Button(ui, ui, "ButtonPressed_MainMenu_Music").AddComponent<UISprite>();
        menu.musicBtn.spriteName = "music_on";
        menu.soundBtn = Button(ui, ui, "ButtonPressed_MainMenu_Sound").AddComponent<UISprite>();
        menu.soundBtn.spriteName = "sound";
        foreach (string name in new[] { "Play", "Share", "RateUs", "MoreGames" })
        {
            Button(ui, ui, "ButtonPressed_MainMenu_" + name);
        }
    }

    /// <summary>A stage: LevelManager with the scene's button manager T beside it on one object.</summary>
    static void Stage<T>() where T : MonoBehaviour, new()
    {
        MainCamera();
        Ad();
        // Bare tagged objects, there to be found by tag.
        new GameObject("Player") { tag = "Player" };
        new GameObject("Particles") { tag = "Particles" };
        EnableDisbleGameObjects flicker = Add<EnableDisbleGameObjects>("Flame Flicker");
        flicker.flame = new GameObject("Flame");
        flicker.flame.SetActive(false);

        GameObject manager = new GameObject("Level Manager");
        LevelManager level = manager.AddComponent<LevelManager>();
        level.crntstgno = Add<GUIText>("Stage No");
        level.zombiesRemaining = Add<GUIText>("Dragons Remaining");
        level.dragonsDead = Add<GUIText>("Dragons Killed");
        level.gui_playerHealth = Add<GUIText>("Player Health");
        level.timeDisplay = Add<GUIText>("Time Remaining");
        // Each call builds a separate prefab, so the two Dragon2 entries at 0 and 4 are distinct
        // objects.
        level.dragon = new[] { Dragon<Dragon2>(), Dragon<Dragon3>(), Dragon<Dragon4>(), Dragon<Dragon5>(), Dragon<Dragon2>() };

        GunHanddle gun = Add<GunHanddle>("Gun Handle");
        gun.guns = new[] { new GameObject("Gun 1"), new GameObject("Gun 2"), new GameObject("Gun 3") };
        // Only Gun 1 starts active, matching GunHanddle's starting index 0.
        gun.guns[1].SetActive(false);
        gun.guns[2].SetActive(false);
        gun.bullet = Prefab("Bullet");
        gun.bullet.AddComponent<Bullet>();

        // dynamic because the two button managers share field names but no type; a missing field
        // fails only at run time.
        dynamic buttons = manager.AddComponent<T>();
        buttons.gunHanddle = gun;
        buttons.joyStickController = new GameObject("Joystick");
        buttons.gamePlayBtns = Group("Game Play Buttons", manager, "ZoomButtonPressed", "ButtonPressed_Fire", "GunSwitcherButtonPressed", "PauseButtonPressed");
        buttons.pauseMenu = Group("Pause Menu", manager, "PauseMenuBtnPressed_Resume", "PauseMenuBtnPressed_Replay", "PauseMenuBtnPressed_Menu");
        buttons.failedMenu = Group("Failed Menu", manager, "FailedMenuBtnPressed_Replay", "FailedMenuBtnPressed_Menu");
        buttons.gameCompletedMenu = Group("Stage Completed Menu", manager, "StageFinishedMenu_ReplayBtn", "StageFinishedMenu_MenuBtn", "StageFinishedMenu_NextBtn");
        // Hiding a group hides its buttons through activeInHierarchy, so Tap cannot find them
        // until the group is shown.
        buttons.pauseMenu.SetActive(false);
        buttons.failedMenu.SetActive(false);
        buttons.gameCompletedMenu.SetActive(false);
    }

    static Transform Dragon<T>() where T : MonoBehaviour, new()
    {
        GameObject prefab = Prefab(typeof(T).Name);
        dynamic dragon = prefab.AddComponent<T>();
        dragon.attckSound = new AudioClip { name = "dragon attack", length = 1.2f };
        dragon.dieSound = new AudioClip { name = "dragon die", length = 2 };
        dragon.flapwingSound = new AudioClip { name = "wing flap", length = 0.5f };
        prefab.AddComponent<Status>();
        prefab.AddComponent<AudioSource>();
        prefab.AddComponent<Animation>().clip = new AnimationClip { name = "Dying", length = 1.5f };
        // Radius 40 is the sphere that Physics.Raycast tests shots against.
        prefab.AddComponent<SphereCollider>().radius = 40;
        return prefab.transform;
    }

    static void MainCamera()
    {
        GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.AddComponent<Camera>();
        cam.AddComponent<AudioSource>();
    }

    static void Ad()
    {
        new GameObject("AdMob") { tag = "AdMob" }.AddComponent<AdMob>();
    }

    static T Add<T>(string name) where T : Component, new()
    {
        return new GameObject(name).AddComponent<T>();
    }

    /// <summary>An object kept out of the scene, for Instantiate.</summary>
    static GameObject Prefab(string name)
    {
        GameObject prefab = new GameObject(name);
        // Out of the scene it gets no Awake or Update, is not shown and is not found by tag.
        Engine.Remove(prefab);
        return prefab;
    }

    static GameObject Group(string name, GameObject target, params string[] handlers)
    {
        GameObject group = new GameObject(name);
        foreach (string handler in handlers)
        {
            Button(group, target, handler);
        }
        return group;
    }

    /// <summary>A button inside the group that sends functionName to target when tapped.</summary>
    static GameObject Button(GameObject group, GameObject target, string functionName)
    {
        UIButtonMessage button = Add<UIButtonMessage>(functionName);
        // The parent only decides whether the button is shown.
        button.transform.parent = group.transform;
        button.target = target;
        button.functionName = functionName;
        return button.gameObject;
    }
}
