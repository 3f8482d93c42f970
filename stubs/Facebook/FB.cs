// Stand-in for the Facebook SDK (the global class FB) and its sign-in service.
using System;
using System.Collections.Generic;

public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
    public string Text;
    public string Error;

    public FBResult(string text, string error)
    {
        Text = text;
        Error = error;
    }
}

public sealed class FB
{
    public static bool IsLoggedIn { get; private set; }
    public static string AccessToken { get; private set; }

    public static void Login(string scope = "", FacebookDelegate callback = null)
    {
        if (callback != null)
        {
            callback(new FBResult(string.Empty, "Sign-in is not available"));
        }
    }

    public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "",
        string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "",
        string actionLink = "", string reference = "", Dictionary<string, string[]> properties = null,
        FacebookDelegate callback = null)
    {
        Console.WriteLine("FB.Feed " + link);
    }

    public static void AppRequest(string message, string[] to = null, string filters = "", string[] excludeIds = null,
        int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
    {
        Console.WriteLine("FB.AppRequest " + title + ": " + message);
    }
}
