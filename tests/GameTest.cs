using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The tests share the game's static state, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game through the host's scenes, with its files in a folder of its own.
public abstract class GameTest : IDisposable
{
    protected readonly string data = Path.Combine(Path.GetTempPath(), "makeover-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", data);
        Debug.echo = false;
        Game.Start();
        Game.Run("wait 0.5");
    }

    protected static void Run(params string[] commands) { foreach (string c in commands) Game.Run(c); }
    protected static T Get<T>(string path) => Game.Find(path).GetComponent<T>();
    protected static GameObject Find(string path) => Game.Find(path);
    protected static string[] Errors => Debug.logs.Where(l => l.type != LogType.Log && l.type != LogType.Warning).Select(l => l.message).ToArray();
    protected static bool Logged(string text) => Debug.logs.Any(l => l.message.Contains(text));

    public void Dispose()
    {
        Assert.Empty(Errors);
        Directory.Delete(data, true);
    }
}
