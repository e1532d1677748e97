using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test is a fresh play of the example's scenes, with its own save folder, driven by keys and clicks.
public abstract class Play : IDisposable
{
    private readonly TextWriter console = Console.Out;
    private readonly StringWriter log = new StringWriter();
    private readonly string saves = Directory.CreateTempSubdirectory().FullName;

    protected Play()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", saves);
        Console.SetOut(log);
        Scenes.Register();
        PlayMode.Start("MainMenu");
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(saves, true);
    }

    protected string Log => log.ToString();
    protected static string Screen => PlayMode.Screen();
    protected static string Scene => SceneManager.GetActiveScene().name;
    protected string SavePath => Path.Combine(saves, "echoes_save.json");
    protected SaveData Saved => JsonUtility.FromJson<SaveData>(File.ReadAllText(SavePath));
    protected static LanternController Lantern => LanternController.Instance;
    protected static Vector2 Player => GameObject.Find("Player").transform.position;
    protected static Vector2 At(string name) => GameObject.Find(name).transform.position;
    protected static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    protected static int Count(string screen, string start) => screen.Split('\n').Count(line => line.StartsWith(start));

    protected static void Press(string keys, int frames = 1) => PlayMode.Frames(frames, keys.Split('+'));
    protected static void Wait(int frames) => PlayMode.Frames(frames);

    protected static void NewGame()
    {
        PlayMode.Click("NewGame");
        Wait(2);
    }

    protected static void WalkTo(float x, float y) => Walk(() => new Vector2(x, y), 600);

    // Steers with WASD toward the target, as a player would, until near it, out of frames or in another scene; then stops.
    protected static void Walk(Func<Vector2> target, int frames)
    {
        string scene = Scene;
        for (int i = 0; i < frames && Scene == scene; i++)
        {
            Vector2 d = target() - Player;
            var keys = new List<string>();
            if (Math.Abs(d.x) > 0.3f) keys.Add(d.x > 0f ? "d" : "a");
            if (Math.Abs(d.y) > 0.3f) keys.Add(d.y > 0f ? "w" : "s");
            if (keys.Count == 0) break;
            PlayMode.Frames(1, keys.ToArray());
        }
        Wait(15);
    }

    // The plate pulls the lever, the chest opens, and the artifact above it is picked up.
    protected static void TakeArtifact()
    {
        WalkTo(-6f, -3f);
        WalkTo(-6f, 2.5f);
        Press("e");
        WalkTo(-6f, 4.2f);
        Press("e");
    }
}
