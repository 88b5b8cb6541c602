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

    protected const string Face = "FaceMakeupReady/PLAYER/PLAYER_Girl_Face_Mesh_UVs";
    protected const string Zones = "FaceMakeupReady/PLAYER/PLAYER_Girl_Face_Mesh_Piercing_Zones";
    protected const string Item = "Canvas/List/ScrollView/Content/ButtonEmpty(Clone)#";

    protected GameTest() : this(0.5f) { }
    protected GameTest(float seconds)
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", data);
        Debug.echo = false;
        Game.Start();
        Game.Run("wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    protected static void Run(params string[] commands) { foreach (string c in commands) Game.Run(c); }
    protected static T Get<T>(string path) => Game.Find(path).GetComponent<T>();
    protected static GameObject Find(string path) => Game.Find(path);
    protected static string[] Errors => Debug.logs.Where(l => l.type != LogType.Log).Select(l => l.message).ToArray();
    protected static bool Logged(string text) => Debug.logs.Any(l => l.message.Contains(text));
    protected static Girl Girl => Get<Girl>("FaceMakeupReady");
    protected static Material Mat(string path, int index = 0) => Get<Renderer>(path).sharedMaterials[index];

    // A finger down, along and up the points, given in the world, as the main camera shows them.
    protected static void Stroke(params Vector3[] world)
    {
        Camera camera = Get<Camera>("Main Camera");
        string[] at = world.Select(w => { Vector3 s = camera.WorldToScreenPoint(w); return FormattableString.Invariant($"{s.x} {s.y}"); }).ToArray();
        Run("down " + at[0]);
        foreach (string p in at.Skip(1)) Run("drag " + p);
        Run("up " + at[at.Length - 1]);
    }
    protected static void Tap(string path) => Stroke(Find(path).transform.position);

    // The point of the face at that texture coordinate.
    protected static Vector3 OnFace(float u, float v) => new Vector3(-0.15f + 0.3f * u, 1.69f + 0.3f * v, -9.45f);

    public void Dispose()
    {
        Assert.Empty(Errors);
        Directory.Delete(data, true);
    }
}
