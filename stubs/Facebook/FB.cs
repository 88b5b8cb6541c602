// Stand-in for the Facebook SDK, a sign-in service these machines cannot reach: one local user and
// no credentials. A login grants what it asks for, bar what the host has the user refuse; posts are
// kept here and under persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
    public enum HttpMethod { GET, POST }

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
    }
    public interface ILoginResult : IResult { }
    public interface IGraphResult : IResult { }

    class Result : ILoginResult, IGraphResult
    {
        public string Error { get; set; }
        public string RawResult { get; set; }
        public override string ToString() => RawResult ?? Error;
    }

    public static class FB
    {
        static readonly HashSet<string> granted = new HashSet<string>();
        // Host side: the messages posted, with a photo or to the feed, in order.
        public static readonly List<string> feed = new List<string>();
        // Host side: the permissions the user refuses when asked.
        public static readonly HashSet<string> declined = new HashSet<string>();
        public static bool IsLoggedIn { get; private set; }

        // Host side: a new start of the program.
        public static void Reset() { IsLoggedIn = false; granted.Clear(); feed.Clear(); declined.Clear(); }

        // Completes on the next frame.
        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity, string authResponse) => Engine.Later(0, () => onInitComplete());

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) => LogIn(permissions, callback);
        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) => LogIn(permissions, callback);
        // The service answers on a later frame, not inside the call.
        static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) => Engine.Later(Time.deltaTime, () =>
        {
            IsLoggedIn = true;
            granted.UnionWith(permissions.Except(declined));
            callback(new Result { RawResult = JsonSerializer.Serialize(new { granted_permissions = granted }) });
        });

        public static void LogOut() { IsLoggedIn = false; granted.Clear(); }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData)
        {
            var result = new Result();
            query = query.TrimStart('/');
            string message = formData != null && formData.fields.TryGetValue("message", out object m) ? (string)m : "";
            if (!IsLoggedIn) result.Error = "Not logged in";
            else if (query == "me/permissions")
                result.RawResult = JsonSerializer.Serialize(new { data = granted.Select(p => new { permission = p, status = "granted" })
                    .Concat(declined.Select(p => new { permission = p, status = "declined" })) });
            else if (query == "me/photos" && formData != null && formData.fields.TryGetValue("photo", out object photo))
            {
                string id = "photo_" + System.DateTime.Now.Ticks;
                File.WriteAllBytes(Path.Combine(Application.persistentDataPath, id + ".png"), (byte[])photo);
                feed.Add(message);
                result.RawResult = JsonSerializer.Serialize(new { id });
            }
            else if (query == "me/feed" && formData != null)
            {
                feed.Add(message);
                result.RawResult = JsonSerializer.Serialize(new { id = "post_" + feed.Count });
            }
            else result.Error = "Unsupported request " + query;
            Engine.Later(Time.deltaTime, () => callback(result));
        }
    }
}

namespace Facebook.MiniJSON
{
    // Objects become Dictionary<string, object>, arrays List<object>.
    public static class Json
    {
        public static object Deserialize(string json) => json == null ? null : Convert(JsonDocument.Parse(json).RootElement);
        static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value));
                case JsonValueKind.Array: return e.EnumerateArray().Select(Convert).ToList();
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long l) ? (object)l : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}
