/*
 * Boots the game host afresh for each test in a temporary data folder of its own and reads back
 * what the boot produced. Save writes the state file before Start. Start clears the game's
 * statics, captures console output and boots; Do then sends text commands. The lookups and Lines
 * inspect scene objects and the captured log, and Dispose restores the console and deletes the
 * folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using PritaLor;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh start of the host for each test, in a data folder of its own, with its output kept.
/// </summary>
public abstract class Play : IDisposable
{
    /// <summary>
    /// Console output and the game's statics belong to the whole process, so the assembly turns off
    /// parallel test runs. The original writer is kept here so Dispose can put it back.
    /// </summary>
    readonly TextWriter stdout = Console.Out;
    protected readonly string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid());
    protected StringWriter log;

    protected static PersistentDataManager Data => PersistentDataManager.Instance;

    // A start as a new process would make it: the statics the game keeps are fresh again.
    protected void Start(bool ai = false)
    {
        Engine.Reset();
        const BindingFlags statics = BindingFlags.Static | BindingFlags.NonPublic;
        typeof(GameManager).GetField("musicPlaying", statics).SetValue(null, false);
        typeof(IAP).GetField("m_StoreController", statics).SetValue(null, null);
        typeof(IAP).GetField("m_StoreExtensionProvider", statics).SetValue(null, null);
        LevelLoader.levelToLoad = string.Empty;
        Store.paysForTest = false;
        // A fixed seed gives every start the same random draws, so values such as a sound's pitch
        // jitter repeat from run to run.
        UnityEngine.Random.InitState(7);
        // A new writer per start means Lines counts only output from the latest boot, not from an
        // earlier Start in the same test.
        log = new StringWriter();
        Console.SetOut(log);
        Host.Boot(data, ai);
        Do("wait 1");
    }

    /// <summary>A save file with the first levels unlocked.</summary>
    protected void Save(int unlocked, int coins = 1000, int rage = 1)
    {
        Directory.CreateDirectory(data);
        // For Save(2) this yields [{"unlocked":true},{"unlocked":true},{"unlocked":false}]. Three
        // level entries are written whatever the count is.
        string levels = string.Join(",", Enumerable.Range(0, 3).Select(i => "{\"unlocked\":" + (i < unlocked ? "true" : "false") + "}"));
        File.WriteAllText(Path.Combine(data, "state.json"),
            "{\"coinCount\":" + coins + ",\"rageCount\":" + rage + ",\"levelData\":[" + levels + "]}");
    }

    /// <summary>From the map into that level (1-based).</summary>
    protected void StartAt(int level)
    {
        // Two levels at least are unlocked, so the boot stops on the map instead of going straight
        // into level one; StartAt(1) still saves two.
        Save(Math.Max(level, 2));
        Start();
        Do("Level" + level + " OnClick", "WindowPlay OnPlay", "wait 1");
        Assert.Equal("City" + level, Engine.sceneName);
    }

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands) Host.Command(command);
    }

    protected static GameObject Find(string name) => Engine.SceneObjects().First(go => go.name == name);

    protected static T Get<T>(string name) => Find(name).GetComponent<T>();

    protected static bool Active(string name) => Find(name).activeInHierarchy;

    protected static string Text(string name) => Get<UnityEngine.UI.Text>(name).text;

    protected static bool Alive(string building) => Get<BuildingController>(building).IsAlive();

    protected static Vector3 Monster => Find("Godzilla").transform.position;

    /// <summary>
    /// A line is counted when it contains the text anywhere, so a short part also matches longer
    /// messages that begin with it.
    /// </summary>
    protected int Lines(string part) => log.ToString().Split('\n').Count(line => line.Contains(part));

    protected string SaveFile => File.ReadAllText(Path.Combine(data, "state.json"));

    public void Dispose()
    {
        Console.SetOut(stdout);
        Engine.Reset();
        if (Directory.Exists(data)) Directory.Delete(data, true);
    }
}
