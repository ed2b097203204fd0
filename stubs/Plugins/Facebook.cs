// Stand-in for the Facebook SDK for Unity (Facebook.Unity) and its Facebook.MiniJSON. Sign-in takes
// the person that the host's `N facebook NAME` named (none: the sign-in is cancelled); the Graph
// API answers the profile and picture queries from that person; share, invite and app requests
// call back saying what was sent. MiniJSON hands on to System.Text.Json.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result);

    public enum HttpMethod { GET }

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult { }
    public interface IShareResult : IResult { }
    public interface IAppInviteResult : IResult { }
    public interface IAppRequestResult : IResult { }

    public interface IGraphResult : IResult
    {
        Texture2D Texture { get; }
    }

    class Result : ILoginResult, IShareResult, IAppInviteResult, IAppRequestResult, IGraphResult
    {
        public string Error { get; set; }
        public string RawResult { get; set; }
        public Texture2D Texture { get; set; }
        public override string ToString() { return Error ?? RawResult; }
    }

    public static class FB
    {
        // Stand-in only: who signs in when the game asks (set by the host).
        internal static string person;
        static bool initialized, loggedIn;

        public static bool IsInitialized { get { return initialized; } }
        public static bool IsLoggedIn { get { return loggedIn; } }

        /// <summary>
        /// onInitComplete runs at once and onHideUnity is never called; the SDK initializes
        /// asynchronously and calls onHideUnity when its dialogs hide or show the game.
        /// </summary>
        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            initialized = true;
            onInitComplete();
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            loggedIn = !string.IsNullOrEmpty(person);
            Debug.Log(loggedIn ? "Facebook: signed in as " + person : "Facebook: sign-in cancelled");
            callback(new Result { RawResult = loggedIn ? "{\"access_token\":\"" + Id() + "\"}" : "{\"cancelled\":true}" });
        }

        static string Id() { return person.Aggregate(17u, (h, c) => h * 31 + c).ToString(); }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            Result r = new Result();
            if (!loggedIn)
            {
                r.Error = "not signed in";
            }
            else if (query.Contains("/picture"))
            {
                r.Texture = new Texture2D(128, 128) { name = "picture of " + person };
                r.RawResult = "";
            }
            else if (query.StartsWith("/me?fields="))
            {
                r.RawResult = JsonSerializer.Serialize(new Dictionary<string, string> { { "id", Id() }, { "first_name", person.Split(' ')[0] } });
            }
            else
            {
                r.Error = "unknown query " + query;
            }
            callback(r);
        }

        /// <summary>
        /// No dialog is shown and the share always succeeds; the SDK opens a share dialog that the
        /// person may cancel.
        /// </summary>
        public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription, Uri picture, string mediaSource, FacebookDelegate<IShareResult> callback)
        {
            callback(new Result { RawResult = "shared " + link + " as \"" + linkName + "\"" });
        }

        public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds, int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
        {
            callback(new Result { RawResult = "request \"" + message + "\" to " + string.Join(",", filters ?? Enumerable.Empty<object>()) });
        }

        public static class Mobile
        {
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl, FacebookDelegate<IAppInviteResult> callback)
            {
                callback(new Result { RawResult = "invited to " + appLinkUrl });
            }
        }
    }
}

namespace Facebook.MiniJSON
{
    public static class Json
    {
        /// <summary>
        /// A null string throws here, whereas MiniJSON returns null for it.
        /// </summary>
        public static object Deserialize(string json)
        {
            return Convert(JsonDocument.Parse(json).RootElement);
        }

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
