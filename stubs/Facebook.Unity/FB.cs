// Stand-in for the Facebook SDK and its servers. The Graph is a JSON object that the host loads
// into FB.Graph, keyed by Graph paths such as "me" and "app/scores".
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public enum HttpMethod { GET }

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
        IDictionary<string, object> ResultDictionary { get; }
        bool Cancelled { get; }
    }

    public interface IGraphResult : IResult { Texture2D Texture { get; } }
    public interface ILoginResult : IResult { }
    public interface IShareResult : IResult { }

    class Result : IGraphResult, ILoginResult, IShareResult
    {
        public string Error { get; set; }
        public string RawResult { get; set; } = string.Empty;
        public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
        public bool Cancelled { get; set; }
        public Texture2D Texture { get; set; }
    }

    public class AccessToken
    {
        public AccessToken(IEnumerable<string> permissions, DateTime expirationTime)
        {
            Permissions = permissions.ToList();
            ExpirationTime = expirationTime;
        }

        public static AccessToken CurrentAccessToken { get; set; }
        public IEnumerable<string> Permissions { get; private set; }
        public DateTime ExpirationTime { get; private set; }
    }

    public static class FB
    {
        /// <summary>Stand-in only: the Graph's answers, loaded by the host.</summary>
        public static JObject Graph = new JObject();
        /// <summary>Stand-in only: the player declines every login or permission request.</summary>
        public static bool PlayerDeclines;
        /// <summary>Stand-in only: the last link shared, with its title and text.</summary>
        public static Tuple<Uri, string, string> Shared;

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null && AccessToken.CurrentAccessToken.ExpirationTime > DateTime.Now; } }

        public static void Init() { IsInitialized = true; }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) { LogIn(permissions, callback); }
        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) { LogIn(permissions, callback); }

        /// <summary>A fresh token holds what is asked beside what was granted before.</summary>
        static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            if (!PlayerDeclines)
            {
                var before = AccessToken.CurrentAccessToken == null ? Enumerable.Empty<string>() : AccessToken.CurrentAccessToken.Permissions;
                AccessToken.CurrentAccessToken = new AccessToken(before.Union(permissions), DateTime.Now.AddDays(60));
            }
            callback(new Result { Cancelled = PlayerDeclines });
        }

        /// <summary>Answers the object under the query's path; "ID/picture" answers a blank texture.</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            var path = query.Split('?')[0];
            var answer = Graph[path] as JObject;
            if (!IsLoggedIn)
                callback(new Result { Error = "Not logged in" });
            else if (path.EndsWith("/picture"))
                callback(new Result { Texture = new Texture2D(50, 50) });
            else if (answer == null)
                callback(new Result { Error = "Unknown path " + path });
            else
                callback(new Result { RawResult = answer.ToString(), ResultDictionary = answer.ToObject<Dictionary<string, object>>() });
        }

        public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
        {
            Shared = Tuple.Create(contentURL, contentTitle, contentDescription);
            callback(new Result());
        }

        /// <summary>Stand-in only: forgets the graph, the token and all settings, for tests.</summary>
        public static void Reset()
        {
            Graph = new JObject();
            PlayerDeclines = false;
            Shared = null;
            IsInitialized = false;
            AccessToken.CurrentAccessToken = null;
        }
    }
}
