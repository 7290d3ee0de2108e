// Stand-in for the Unity engine's player loop: scenes, simulated time on a fixed frame step,
// saved preferences and the application calls. The Engine class is the side the start program
// and the tests drive.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine;

public static class Time
{
    public static float timeScale = 1;
    public static float deltaTime { get; internal set; }
    public static float realtimeSinceStartup { get; internal set; }
}

public static class Application
{
    public static int loadedLevel { get; internal set; }
    public static string loadedLevelName { get; internal set; }

    public static void LoadLevel(string name) => Engine.next = name;
    public static void LoadLevel(int index) => Engine.next = Engine.scenes[index].name;
    public static void OpenURL(string url) => Engine.log.Add("opened " + url);

    public static void Quit()
    {
        Engine.log.Add("quit");
        Engine.quit = true;
    }
}

/// <summary>Kept in a small file, read on each call, so a choice survives a restart.</summary>
public static class PlayerPrefs
{
    public static int GetInt(string key) => Read().TryGetValue(key, out int value) ? value : 0;
    public static bool HasKey(string key) => Read().ContainsKey(key);
    public static void DeleteAll() => Write(new Dictionary<string, int>());

    public static void SetInt(string key, int value)
    {
        Dictionary<string, int> prefs = Read();
        prefs[key] = value;
        Write(prefs);
    }

    static Dictionary<string, int> Read()
    {
        if (!File.Exists(Engine.prefsFile))
            return new Dictionary<string, int>();
        return File.ReadAllLines(Engine.prefsFile).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]));
    }

    static void Write(Dictionary<string, int> prefs)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(Engine.prefsFile)));
        File.WriteAllLines(Engine.prefsFile, prefs.Select(p => p.Key + "=" + p.Value));
    }
}

public static class Engine
{
    class Timer
    {
        public double due;
        public MonoBehaviour owner;
        public string name;
        public Action action;
    }

    public const float step = 0.02f;
    public static string prefsFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), "sniper-game", "prefs.txt");
    /// <summary>What a player heard or saw happen: sounds, ads, opened pages, shares, a quit.</summary>
    public static readonly List<string> log = new List<string>();
    public static bool quit;
    internal static List<(string name, Action build)> scenes = new List<(string name, Action build)>();
    internal static readonly List<GameObject> objects = new List<GameObject>();
    internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
    internal static string next;
    static readonly List<Timer> timers = new List<Timer>();
    static double now;

    public static void Register(params (string name, Action build)[] list) => scenes = list.ToList();

    /// <summary>Builds the named scene in place of the current one; false for an unknown name.</summary>
    public static bool Load(string name)
    {
        int index = scenes.FindIndex(s => s.name == name);
        if (index < 0)
            return false;
        next = null;
        objects.ForEach(o => o.inScene = false);
        objects.Clear();
        timers.Clear();
        Application.loadedLevel = index;
        Application.loadedLevelName = name;
        scenes[index].build();
        Wake();
        return true;
    }

    /// <summary>Holds the key down for the next frame.</summary>
    public static void Press(KeyCode key) => keys.Add(key);

    public static void Run(float seconds)
    {
        for (int i = (int)Math.Round(seconds / step); i > 0; i--)
            Frame();
    }

    public static void Frame()
    {
        Time.deltaTime = step * Time.timeScale;
        Time.realtimeSinceStartup += step;
        now += Time.deltaTime;
        foreach (MonoBehaviour b in Shown<MonoBehaviour>().ToList())
        {
            if (!b.gameObject.activeInHierarchy)
                continue;
            if (!b.started)
            {
                b.started = true;
                b.Call("Start");
            }
            b.Call("Update");
        }
        // A small margin, since the frame steps add up in floats.
        foreach (Timer t in timers.Where(t => t.due <= now + 1e-6).OrderBy(t => t.due).ToList())
            if (timers.Remove(t) && (t.owner == null || t.owner.gameObject.inScene))
                t.action();
        keys.Clear();
        if (next != null)
            Load(next);
    }

    /// <summary>The components of type T on the scene's shown objects.</summary>
    public static IEnumerable<T> Shown<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>());

    /// <summary>Takes a GameObject out of the scene, as a prefab or when destroyed.</summary>
    public static void Remove(GameObject go)
    {
        go.inScene = false;
        objects.Remove(go);
    }

    internal static void Add(GameObject go)
    {
        go.inScene = true;
        objects.Add(go);
    }

    /// <summary>Awake for each shown script that has not had it.</summary>
    internal static void Wake()
    {
        foreach (MonoBehaviour b in Shown<MonoBehaviour>().ToList())
            if (!b.awoken)
            {
                b.awoken = true;
                b.Call("Awake");
            }
    }

    internal static void After(float delay, MonoBehaviour owner, string name, Action action)
    {
        timers.Add(new Timer { due = now + delay, owner = owner, name = name, action = action });
    }

    internal static void Cancel(MonoBehaviour owner, string name) => timers.RemoveAll(t => t.owner == owner && t.name == name);
}
