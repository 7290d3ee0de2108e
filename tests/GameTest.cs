using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts a new game on the scenes the program builds.</summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Engine.prefsFile = Path.Combine(Path.GetTempPath(), "game-tests", "prefs.txt");
        PlayerPrefs.DeleteAll();
        Scenes.Register();
        Time.timeScale = 1;
        Engine.log.Clear();
        Engine.quit = false;
    }

    protected static T Find<T>() => Engine.Shown<T>().Single();
}
