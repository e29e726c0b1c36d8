// Stands in for the Facebook SDK for Unity (Facebook.Unity): FB.Init, the sign-in, share and
// app request dialogs and their results. No Facebook is reachable here: each dialog prints the
// request handed to it and answers at once as a user who accepts it would, the sign-in with a new
// user id and access token.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IShareResult : IResult
    {
        string PostId { get; }
    }

    public interface IAppRequestResult : IResult
    {
        string RequestID { get; }
    }

    public class AccessToken
    {
        public string TokenString { get; private set; }
        public string UserId { get; private set; }
        public static AccessToken CurrentAccessToken { get; private set; }

        internal static AccessToken LogIn()
        {
            CurrentAccessToken = new AccessToken { TokenString = Guid.NewGuid().ToString("N"), UserId = Guid.NewGuid().ToString("N") };
            return CurrentAccessToken;
        }
    }

    class Result : ILoginResult, IShareResult, IAppRequestResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public AccessToken AccessToken { get; set; }
        public string PostId { get; set; }
        public string RequestID { get; set; }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        /// <summary>
        /// Init here only sets IsInitialized, and no other call in this stub checks it, whereas the
        /// SDK's calls made before FB.Init fail.
        /// </summary>
        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            Debug.Log("FB.LogInWithReadPermissions: " + string.Join(",", permissions));
            Result result = new Result { AccessToken = AccessToken.LogIn() };
            if (callback != null) callback(result);
        }

        /// <summary>
        /// photoURL is ignored here, while the SDK passes it to the share dialog.
        /// </summary>
        public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
        {
            Debug.Log("FB.ShareLink: " + contentURL + " \"" + contentTitle + "\" " + contentDescription);
            Result result = new Result { PostId = Guid.NewGuid().ToString("N") };
            if (callback != null) callback(result);
        }

        /// <summary>
        /// Only title and message are read here; to, filters, excludeIds, maxRecipients and data
        /// are ignored, while the SDK's request dialog applies them.
        /// </summary>
        public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds, int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
        {
            Debug.Log("FB.AppRequest: \"" + title + "\" " + message);
            Result result = new Result { RequestID = Guid.NewGuid().ToString("N") };
            if (callback != null) callback(result);
        }
    }
}
