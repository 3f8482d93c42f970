// Stand-in for the Facebook SDK for Unity (old 5.x/6.x API shape): the global class FB and FBResult,
// with the calls that the game makes. There is no Facebook here: the sign-in dialog signs in the
// one user of facebook.json at once, the graph is answered by FacebookService (the stand-in of
// Facebook's sign-in service and graph), feeds and app requests are printed. As in Unity, the SDK
// lives in an object of its own that Init makes (its session goes with it) and that hands the
// answers to the game on a later frame.
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook;
using UnityEngine;

public delegate void InitDelegate();

public delegate void FacebookDelegate(FBResult result);

namespace Facebook
{
    public enum HttpMethod
    {
        GET
    }
}

public class FBResult
{
    public FBResult(string text, string error = null)
    {
        Text = text;
        Error = error;
    }

    /// <summary>The answer (JSON), empty on an error.</summary>
    public string Text { get; private set; }

    /// <summary>null when the call succeeded.</summary>
    public string Error { get; private set; }
}

public sealed class FB
{
    /// <summary>The key under which the session is kept in the app's local storage, as the SDK keeps its token.</summary>
    private const string SESSION_KEY = "FacebookSDK.AccessToken";

    /// <summary>The SDK's object, made by Init: while it lives the SDK is started.</summary>
    private static Sdk s_sdk;

    public static bool IsLoggedIn { get { return s_sdk != null && s_sdk.m_accessToken != null; } }
    public static string AccessToken { get { return IsLoggedIn ? s_sdk.m_accessToken : string.Empty; } }

    /// <summary>
    /// Starts the SDK: the stand-in reads its settings afresh, and a session kept from an earlier
    /// run is taken up again while its token is valid.
    /// </summary>
    public static void Init(InitDelegate onInitComplete)
    {
        FacebookService.Load();
        if (s_sdk == null)
        {
            GameObject go = new GameObject("UnityFacebookSDKPlugin");
            UnityEngine.Object.DontDestroyOnLoad(go);
            s_sdk = go.AddComponent<Sdk>();
        }
        string token = PlayerPrefs.GetString(SESSION_KEY, string.Empty);
        s_sdk.m_accessToken = FacebookService.UserOfToken(token) != null ? token : null;
        s_sdk.Later(delegate
        {
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        });
    }

    /// <summary>The sign-in dialog: the user of the settings signs in and grants the permissions asked for (e-mail only if the user gives it).</summary>
    public static void Login(string scope = "", FacebookDelegate callback = null)
    {
        if (!IsReady("Login", callback))
        {
            return;
        }
        string[] asked = (scope ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToArray();
        s_sdk.m_accessToken = FacebookService.SignIn(s_sdk.m_accessToken, asked);
        PlayerPrefs.SetString(SESSION_KEY, s_sdk.m_accessToken);
        PlayerPrefs.Save();
        string answer = FacebookService.Json(new Dictionary<string, object>
        {
            { "is_logged_in", true },
            { "user_id", FacebookService.UserIdOfToken(s_sdk.m_accessToken) },
            { "access_token", s_sdk.m_accessToken },
            { "granted_permissions", FacebookService.PermissionsOfToken(s_sdk.m_accessToken) },
        });
        Answer(callback, answer, null);
    }

    /// <summary>A graph query of the signed-in user, e.g. "/me?fields=name", "/me/permissions", "/me/friends", "/me/likes/PAGE".</summary>
    public static void API(string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
    {
        if (!IsReady("API", callback))
        {
            return;
        }
        string error;
        string answer = FacebookService.Graph(s_sdk.m_accessToken, query, method, out error);
        Answer(callback, answer, error);
    }

    /// <summary>The feed dialog: the post is printed.</summary>
    public static void Feed(
        string toId = "",
        string link = "",
        string linkName = "",
        string linkCaption = "",
        string linkDescription = "",
        string picture = "",
        string mediaSource = "",
        string actionName = "",
        string actionLink = "",
        string reference = "",
        Dictionary<string, string[]> properties = null,
        FacebookDelegate callback = null)
    {
        if (!IsReady("Feed", callback))
        {
            return;
        }
        string post = FacebookService.Post("FB.Feed to " + (string.IsNullOrEmpty(toId) ? "own wall" : toId) + ": " + linkName + " " + link);
        Answer(callback, FacebookService.Json(new Dictionary<string, object> { { "id", post } }), null);
    }

    /// <summary>The request dialog: the request is printed.</summary>
    public static void AppRequest(
        string message,
        string[] to = null,
        List<object> filters = null,
        string[] excludeIds = null,
        int? maxRecipients = null,
        string data = "",
        string title = "",
        FacebookDelegate callback = null)
    {
        if (!IsReady("AppRequest", callback))
        {
            return;
        }
        string request = FacebookService.Post("FB.AppRequest \"" + title + "\": " + message
            + (to == null || to.Length == 0 ? string.Empty : " to " + string.Join(",", to)));
        Answer(callback, FacebookService.Json(new Dictionary<string, object> { { "request", request }, { "to", new List<object>() } }), null);
    }

    /// <summary>Before Init, the SDK has no object to call: the call fails.</summary>
    private static bool IsReady(string pCall, FacebookDelegate pCallback)
    {
        if (s_sdk != null)
        {
            return true;
        }
        Debug.LogError("FB." + pCall + ": FB.Init() has not been called");
        return false;
    }

    private static void Answer(FacebookDelegate pCallback, string pText, string pError)
    {
        if (pCallback != null)
        {
            s_sdk.Later(delegate { pCallback(new FBResult(pError == null ? pText : string.Empty, pError)); });
        }
    }

    /// <summary>The SDK's own object, kept across scenes: it holds the session and hands the answers to the game in its Update.</summary>
    private sealed class Sdk : MonoBehaviour
    {
        public string m_accessToken;
        private readonly List<Action> m_pending = new List<Action>();

        public void Later(Action pAction)
        {
            m_pending.Add(pAction);
        }

        private void Update()
        {
            Action[] due = m_pending.ToArray();
            m_pending.Clear();
            foreach (Action action in due)
            {
                action();
            }
        }
    }
}
