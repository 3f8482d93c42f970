using System;
using System.Collections.Generic;
using Facebook;
using Facebook.MiniJSON;
using UnityEngine;

/// <summary>
/// The game's calls to Facebook: the login when it is needed, and the graph queries of the menus
/// (name, e-mail permission, page like, playing friends).
/// </summary>
public static class FacebookMyHelper
{
    /// <summary>
    /// Permissions asked for at login: the likes (page like reward) and the friends who play
    /// (daily friend reward). The e-mail permission is asked for only when an offer needs it.
    /// </summary>
    private const string LOGIN_SCOPE = "user_likes,user_friends";

    /// <summary>
    /// Runs p_onLoggedIn at once when Facebook is logged in, else after a successful login;
    /// p_onFailed when the login fails or is cancelled.
    /// </summary>
    public static void ExecuteWhenLoggedIn(Action p_onLoggedIn, Action p_onFailed)
    {
        if (FB.IsLoggedIn)
        {
            p_onLoggedIn();
            return;
        }

        FB.Login(LOGIN_SCOPE, delegate(FBResult p_result)
        {
            if (string.IsNullOrEmpty(p_result.Error) && FB.IsLoggedIn)
            {
                p_onLoggedIn();
            }
            else
            {
                Debug.LogError("FacebookMyHelper: login failed: " + p_result.Error);
                p_onFailed();
            }
        });
    }

    /// <summary>
    /// Gives the name of the logged in user, or null when Facebook does not answer.
    /// </summary>
    public static void GetName(Action<string> p_callback)
    {
        FB.API("/me?fields=name", HttpMethod.GET, delegate(FBResult p_result)
        {
            Dictionary<string, object> me = getAnswer(p_result);
            object name;
            p_callback(me != null && me.TryGetValue("name", out name) ? name as string : null);
        });
    }

    /// <summary>
    /// Gives true when the user has granted the "email" permission.
    /// </summary>
    public static void CheckEmailPermission(Action<bool> p_callback)
    {
        FB.API("/me/permissions", HttpMethod.GET, delegate(FBResult p_result)
        {
            bool isGranted = false;
            foreach (Dictionary<string, object> permission in getData(p_result))
            {
                object name, status;
                if (permission.TryGetValue("permission", out name) && (name as string) == "email" &&
                    permission.TryGetValue("status", out status) && (status as string) == "granted")
                {
                    isGranted = true;
                }
            }
            p_callback(isGranted);
        });
    }

    /// <summary>
    /// Gives true when the user likes the page p_pageId.
    /// </summary>
    public static void CheckIfUserLikesPage(string p_pageId, Action<bool> p_callback)
    {
        FB.API("/me/likes/" + p_pageId, HttpMethod.GET, delegate(FBResult p_result)
        {
            p_callback(getData(p_result).Count > 0);
        });
    }

    /// <summary>
    /// Gives the names of the user's friends who play the game (an empty list when Facebook does
    /// not answer).
    /// </summary>
    public static void GetFriends(Action<List<string>> p_callback)
    {
        FB.API("/me/friends", HttpMethod.GET, delegate(FBResult p_result)
        {
            List<string> friends = new List<string>();
            foreach (Dictionary<string, object> friend in getData(p_result))
            {
                object name;
                if (friend.TryGetValue("name", out name) && name is string)
                {
                    friends.Add((string)name);
                }
            }
            p_callback(friends);
        });
    }

    /// <summary>
    /// Opens the Facebook page p_pageId in the browser, where the user can like it.
    /// </summary>
    public static void OpenPage(string p_pageId)
    {
        Application.OpenURL("https://www.facebook.com/" + p_pageId);
    }

    /// <summary>
    /// The answer as a JSON object, or null on an error.
    /// </summary>
    private static Dictionary<string, object> getAnswer(FBResult p_result)
    {
        if (!string.IsNullOrEmpty(p_result.Error))
        {
            Debug.LogError("FacebookMyHelper: " + p_result.Error);
            return null;
        }
        return Json.Deserialize(p_result.Text) as Dictionary<string, object>;
    }

    /// <summary>
    /// The objects of the answer's "data" list (empty on an error).
    /// </summary>
    private static List<Dictionary<string, object>> getData(FBResult p_result)
    {
        List<Dictionary<string, object>> data = new List<Dictionary<string, object>>();
        Dictionary<string, object> answer = getAnswer(p_result);
        object list;
        if (answer != null && answer.TryGetValue("data", out list) && list is List<object>)
        {
            foreach (object item in (List<object>)list)
            {
                if (item is Dictionary<string, object>)
                {
                    data.Add((Dictionary<string, object>)item);
                }
            }
        }
        return data;
    }
}
