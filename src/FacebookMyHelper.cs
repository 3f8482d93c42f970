using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's calls to Facebook.
/// </summary>
public static class FacebookMyHelper
{
    public static void ExecuteWhenLoggedIn(Action pOnLoggedIn, Action pOnFailed)
    {
        if (FB.IsLoggedIn)
        {
            pOnLoggedIn();
        }
        else
        {
            pOnFailed();
        }
    }

    public static void GetName(Action<string> pCallback)
    {
        pCallback(null);
    }

    public static void CheckEmailPermission(Action<bool> pCallback)
    {
        pCallback(false);
    }

    public static void CheckIfUserLikesPage(string pPageId, Action<bool> pCallback)
    {
        pCallback(false);
    }

    public static void GetFriends(Action<List<string>> pCallback)
    {
        pCallback(new List<string>());
    }

    public static void OpenPage(string pPageId)
    {
    }
}
