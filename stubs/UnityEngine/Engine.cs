// Stand-in for the engine (UnityEngine): the frame loop, coroutines, invokes and scene loading.
// Host side: the host program and the tests drive the game through this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> gameObjects = new List<GameObject>();
        internal static List<Component> components = new List<Component>();
        internal static List<Object> pendingDestroy = new List<Object>();
        internal static List<Routine> routines = new List<Routine>();
        internal static List<Pending> invokes = new List<Pending>();
        internal static List<(float at, Action action)> later = new List<(float, Action)>();
        internal static bool building;
        internal static bool endOfFrame;
        internal static int frame;
        static readonly Dictionary<int, (Action build, Action woken)> scenes = new Dictionary<int, (Action, Action)>();
        static int? pendingScene;

        internal class Routine { public MonoBehaviour owner; public IEnumerator e; public string name; public int frame = -1; public float at = -1; public int eof = -1; }
        internal class Pending { public MonoBehaviour owner; public string name; public float at; }

        // Host side: forgets every object, scene and setting, as a new start of the program does.
        public static void Reset()
        {
            foreach (GameObject go in gameObjects.ToArray()) go.destroyed = true;
            gameObjects.Clear(); components.Clear(); pendingDestroy.Clear(); routines.Clear(); invokes.Clear(); later.Clear();
            scenes.Clear(); pendingScene = null; frame = 0; Time.time = 0; Time.timeScale = 1; building = false;
            Input.Clear(); PlayerPrefs.Reload(); Resources.cache.Clear(); Debug.logs.Clear();
            AndroidJavaObject.calls.Clear(); Application.lastURL = null;
            Facebook.Unity.FB.Reset(); ZenvirixCMSBinding.messages.Clear(); ZenvirixInAppBinding.messages.Clear();
        }

        // Host side: the root objects of the loaded scenes.
        public static GameObject[] Roots() => gameObjects.Where(g => !g.destroyed && g.transform.parent == null).ToArray();

        // Host side: takes a tree built in the scene out of it, as an asset (a prefab) that is only copied.
        public static void MakeAsset(GameObject go)
        {
            var tree = go.GetComponentsInTree();
            gameObjects.RemoveAll(g => tree.Contains(g.transform));
            components.RemoveAll(c => tree.Contains(c.transform));
        }

        // Host side: registers the builder of scene n, and what the scene does once it has woken.
        public static void RegisterScene(int index, Action build, Action woken = null) => scenes[index] = (build, woken);

        // Host side: unloads the current scene (keeping objects marked DontDestroyOnLoad), builds scene n and wakes it.
        public static void LoadScene(int index)
        {
            foreach (GameObject go in gameObjects.ToArray())
                if (go.transform.parent == null && !go.keepOnLoad) go.DestroyNow();
            building = true;
            try { scenes[index].build(); }
            finally { building = false; }
            foreach (GameObject go in gameObjects.ToArray())
                if (go.transform.parent == null && go.activeInHierarchy) Awaken(go);
            scenes[index].woken?.Invoke();
        }
        internal static void RequestScene(int index) => pendingScene = index;

        // Awake and then OnEnable for each component of the tree not woken yet, in the order they were added.
        internal static void Awaken(GameObject root)
        {
            if (building) return;
            foreach (Component c in components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.awoken || mb.destroyed || !mb.gameObject.activeInHierarchy || !IsUnder(mb.transform, root.transform)) continue;
                mb.awoken = true;
                Message(mb, "Awake");
                if (!mb.destroyed) Message(mb, "OnEnable");
            }
        }
        static bool IsUnder(Transform t, Transform root) { for (; t != null; t = t.parent) if (t == (object)root) return true; return false; }

        // Host side: runs one frame.
        public static void Step()
        {
            DestroyPending();
            frame++;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour mb in Live())
                if (!mb.started && mb.awoken) { mb.started = true; Message(mb, "Start"); }
            foreach (MonoBehaviour mb in Live()) if (mb.started) Message(mb, "Update");
            foreach (Routine r in routines.ToArray())
                if (routines.Contains(r) && ((r.frame >= 0 && r.frame < frame) || (r.at >= 0 && r.at <= Time.time))) Resume(r);
            foreach (Pending p in invokes.Where(p => p.at <= Time.time).ToArray())
            {
                invokes.Remove(p);
                if (!p.owner.destroyed) Call(p.owner, FindMethod(p.owner.GetType(), p.name), null);
            }
            foreach (var l in later.Where(l => l.at <= Time.time).ToArray()) { later.Remove(l); l.action(); }
            foreach (MonoBehaviour mb in Live()) if (mb.started) Message(mb, "LateUpdate");
            endOfFrame = true;
            foreach (Routine r in routines.ToArray()) if (routines.Contains(r) && r.eof >= 0 && r.eof <= frame) Resume(r);
            endOfFrame = false;
            DestroyPending();
            Input.EndFrame();
            if (pendingScene.HasValue) { int n = pendingScene.Value; pendingScene = null; LoadScene(n); }
        }

        // What was destroyed in a frame, or by the input between frames, is gone before the next frame.
        static void DestroyPending()
        {
            foreach (Object o in pendingDestroy.ToArray()) o.DestroyNow();
            pendingDestroy.Clear();
        }

        // Host side: the program quits; the engine writes the prefs then.
        public static void Quit() => PlayerPrefs.Save();

        // Host side: runs frames for that many seconds.
        public static void Wait(float seconds) { for (float t = 0; t < seconds - 1e-4f; t += Time.deltaTime) Step(); }

        // Host side: the player leaves the game (true) or comes back (false).
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in Live()) Message(mb, "OnApplicationPause", paused);
        }

        static IEnumerable<MonoBehaviour> Live() =>
            components.OfType<MonoBehaviour>().ToArray().Where(m => !m.destroyed && m.enabled && m.gameObject.activeInHierarchy);

        internal static Coroutine Run(MonoBehaviour owner, IEnumerator e, string name)
        {
            var r = new Routine { owner = owner, e = e, name = name };
            routines.Add(r);
            Resume(r);
            return new Coroutine();
        }

        static void Resume(Routine r)
        {
            r.frame = -1; r.at = -1; r.eof = -1;
            bool more;
            try { more = r.e.MoveNext(); }
            catch (Exception ex) { Debug.LogException(ex); more = false; }
            if (!more) { routines.Remove(r); return; }
            object y = r.e.Current;
            if (y is WaitForSeconds w) r.at = Time.time + w.seconds;
            else if (y is WaitForEndOfFrame) r.eof = endOfFrame ? frame + 1 : frame;
            else r.frame = frame;
        }

        internal static void Later(float seconds, Action action) => later.Add((Time.time + seconds, action));

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        // Public or private, from the most derived type up.
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = found;
        }

        static void Message(Component c, string name, object arg = null)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m != null) Call(c, m, arg);
        }

        internal static void Call(Component c, MethodInfo m, object arg)
        {
            try { m.Invoke(m.IsStatic ? null : c, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
        }

        // After a tree is copied: fields that point into the original tree point at the copies.
        internal static void RemapFields(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v is Object o && !(o is null) && map.TryGetValue(o, out Object copy)) f.SetValue(c, copy);
                    else if (v is UnityEventBase ev) f.SetValue(c, ev.Copy());
                    else if (v is Object[] arr) f.SetValue(c, Remap(arr, map));
                    else if (v is IList list && v.GetType().IsGenericType && typeof(Object).IsAssignableFrom(v.GetType().GetGenericArguments()[0]))
                    {
                        var l = (IList)Activator.CreateInstance(v.GetType());
                        foreach (Object item in list) l.Add(item is null ? null : map.TryGetValue(item, out Object m) ? m : item);
                        f.SetValue(c, l);
                    }
                }
        }
        static Array Remap(Object[] arr, Dictionary<Object, Object> map)
        {
            Array copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
            for (int i = 0; i < arr.Length; i++) copy.SetValue(arr[i] is null ? null : map.TryGetValue(arr[i], out Object m) ? m : arr[i], i);
            return copy;
        }
    }

    public static class Time
    {
        public static float deltaTime => 1f / 60f;
        public static float unscaledDeltaTime => deltaTime;
        public static float time { get; internal set; }
        public static float realtimeSinceStartup => time;
        public static float timeScale = 1f;
    }
}
