// Stand-in for Facebook's sign-in service and graph, behind the SDK's stand-in (FB): one user, the
// friends who play, the pages liked and whether the user gives the e-mail permission, all read from
// facebook.json beside the assembly. It signs access tokens, turns a token back into its user (for
// the game server's stand-in) and answers the graph queries of the signed-in user.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Facebook;

public static class FacebookService
{
    private sealed class Person
    {
        public string Id { get; set; }
        public string Name { get; set; }
        /// <summary>null: the account has no e-mail address.</summary>
        public string Email { get; set; }
    }

    private sealed class Settings
    {
        /// <summary>Signs the access tokens.</summary>
        public string AppSecret { get; set; }
        public Person User { get; set; }
        /// <summary>The user's friends who play the game.</summary>
        public List<Person> Friends { get; set; } = new List<Person>();
        public List<string> LikedPages { get; set; } = new List<string>();
        /// <summary>Whether the user gives the e-mail permission when the game asks for it.</summary>
        public bool GrantsEmail { get; set; }
    }

    private static readonly object s_lock = new object();
    private static readonly List<string> s_posts = new List<string>();
    private static Settings s_settings;

    /// <summary>The feeds and app requests made since the SDK was started, in order.</summary>
    public static IList<string> Posts
    {
        get
        {
            lock (s_lock)
            {
                return s_posts.ToList();
            }
        }
    }

    /// <summary>Whether the user likes the page (a test's own choice; the settings give the start).</summary>
    public static void SetPageLiked(string pPageId, bool pIsLiked)
    {
        lock (s_lock)
        {
            Current.LikedPages.Remove(pPageId);
            if (pIsLiked)
            {
                Current.LikedPages.Add(pPageId);
            }
        }
    }

    /// <summary>Whether the user gives the e-mail permission when asked (a test's own choice; the settings give the start).</summary>
    public static void SetGrantsEmail(bool pIsGranted)
    {
        lock (s_lock)
        {
            Current.GrantsEmail = pIsGranted;
        }
    }

    /// <summary>The e-mail address of the user's account, null for none (a test's own choice; the settings give the start).</summary>
    public static void SetUserEmail(string pEmail)
    {
        lock (s_lock)
        {
            Current.User.Email = pEmail;
        }
    }

    /// <summary>The user's display name (a test's own choice; the settings give the start).</summary>
    public static void SetUserName(string pName)
    {
        lock (s_lock)
        {
            Current.User.Name = pName;
        }
    }

    /// <summary>Reads the settings afresh and forgets the posts.</summary>
    internal static void Load()
    {
        string path = Path.Combine(AppContext.BaseDirectory, "facebook.json");
        Settings settings = JsonSerializer.Deserialize<Settings>(File.ReadAllText(path), new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
        lock (s_lock)
        {
            s_settings = settings;
            s_posts.Clear();
        }
    }

    private static Settings Current
    {
        get
        {
            if (s_settings == null)
            {
                Load();
            }
            return s_settings;
        }
    }

    #region Tokens
    private static string Sha1(string pText)
    {
        return Convert.ToHexStringLower(SHA1.HashData(Encoding.UTF8.GetBytes(pText)));
    }

    /// <summary>A token: "user id|permissions|issue time" in base64, a dot, and its signature.</summary>
    private static string MakeToken(string pUserId, IEnumerable<string> pPermissions)
    {
        string payload = pUserId + "|" + string.Join(",", pPermissions) + "|" + DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(payload)).TrimEnd('=').Replace('+', '-').Replace('/', '_')
            + "." + Sha1(Current.AppSecret + payload);
    }

    /// <summary>The parts of a token signed by this service, or null.</summary>
    private static string[] ReadToken(string pToken)
    {
        if (string.IsNullOrEmpty(pToken) || pToken.IndexOf('.') < 0)
        {
            return null;
        }
        string data = pToken.Substring(0, pToken.IndexOf('.')).Replace('-', '+').Replace('_', '/');
        string payload;
        try
        {
            payload = Encoding.UTF8.GetString(Convert.FromBase64String(data.PadRight(data.Length + (4 - data.Length % 4) % 4, '=')));
        }
        catch (FormatException)
        {
            return null;
        }
        string[] parts = payload.Split('|');
        return parts.Length == 3 && pToken.Substring(pToken.IndexOf('.') + 1) == Sha1(Current.AppSecret + payload) ? parts : null;
    }

    /// <summary>The sign-in: a new token with the permissions of the old one and those asked for (e-mail only if the user gives it).</summary>
    internal static string SignIn(string pOldToken, string[] pAsked)
    {
        lock (s_lock)
        {
            List<string> permissions = new List<string> { "public_profile" };
            permissions.AddRange(PermissionsOfToken(pOldToken).Cast<string>());
            permissions.AddRange(pAsked.Where(p => p != "email" || Current.GrantsEmail));
            return MakeToken(Current.User.Id, permissions.Distinct());
        }
    }

    /// <summary>The id of the user of a valid token, or null.</summary>
    public static string UserIdOfToken(string pToken)
    {
        lock (s_lock)
        {
            string[] parts = ReadToken(pToken);
            return parts == null || parts[0] != Current.User.Id ? null : parts[0];
        }
    }

    internal static List<object> PermissionsOfToken(string pToken)
    {
        string[] parts = ReadToken(pToken);
        return parts == null ? new List<object>() : parts[1].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Cast<object>().ToList();
    }

    /// <summary>The name of the user of a valid token, or null.</summary>
    public static string UserOfToken(string pToken)
    {
        lock (s_lock)
        {
            return UserIdOfToken(pToken) != null ? Current.User.Name : null;
        }
    }

    /// <summary>The e-mail address of the user of a valid token that holds the e-mail permission, or null.</summary>
    public static string EmailOfToken(string pToken)
    {
        lock (s_lock)
        {
            return UserOfToken(pToken) != null && PermissionsOfToken(pToken).Contains("email") ? Current.User.Email : null;
        }
    }
    #endregion

    #region Graph
    /// <summary>The answer (JSON) to a graph query of the user of the token, or null and an error.</summary>
    internal static string Graph(string pToken, string pQuery, HttpMethod pMethod, out string pError)
    {
        lock (s_lock)
        {
            pError = null;
            if (UserOfToken(pToken) == null)
            {
                pError = "400 Bad Request: (#190) An active access token must be used to query information about the current user.";
                return null;
            }
            string path = pQuery ?? string.Empty;
            string fields = null;
            if (path.IndexOf('?') >= 0)
            {
                string query = path.Substring(path.IndexOf('?') + 1);
                path = path.Substring(0, path.IndexOf('?'));
                foreach (string pair in query.Split('&'))
                {
                    if (pair.StartsWith("fields=", StringComparison.Ordinal))
                    {
                        fields = Uri.UnescapeDataString(pair.Substring("fields=".Length));
                    }
                }
            }
            string[] parts = path.Trim('/').Split('/');
            List<object> permissions = PermissionsOfToken(pToken);
            if (pMethod != HttpMethod.GET || parts[0] != "me" && parts[0] != Current.User.Id)
            {
                pError = "400 Bad Request: (#803) Unsupported request: " + pMethod + " " + pQuery;
                return null;
            }
            if (parts.Length == 1)
            {
                string[] wanted = fields == null ? new[] { "id", "name" } : fields.Split(',');
                Dictionary<string, object> me = new Dictionary<string, object>();
                foreach (string field in wanted.Select(f => f.Trim()))
                {
                    if (field == "id")
                    {
                        me["id"] = Current.User.Id;
                    }
                    else if (field == "name")
                    {
                        me["name"] = Current.User.Name;
                    }
                    else if (field == "email" && permissions.Contains("email") && Current.User.Email != null)
                    {
                        me["email"] = Current.User.Email;
                    }
                }
                return Json(me);
            }
            if (parts.Length == 2 && parts[1] == "permissions")
            {
                return Data(permissions.Select(p => (object)new Dictionary<string, object> { { "permission", p }, { "status", "granted" } }));
            }
            if (parts.Length == 2 && parts[1] == "friends")
            {
                if (!permissions.Contains("user_friends"))
                {
                    return Data(Enumerable.Empty<object>());
                }
                return Data(Current.Friends.Select(f => (object)new Dictionary<string, object> { { "id", f.Id }, { "name", f.Name } }));
            }
            if (parts.Length == 3 && parts[1] == "likes")
            {
                if (!permissions.Contains("user_likes"))
                {
                    pError = "403 Forbidden: (#10) Requires the user_likes permission";
                    return null;
                }
                return Data(Current.LikedPages.Where(p => p == parts[2]).Select(p => (object)new Dictionary<string, object> { { "id", p } }));
            }
            pError = "400 Bad Request: (#803) Unknown path: " + pQuery;
            return null;
        }
    }

    private static string Data(IEnumerable<object> pItems)
    {
        return Json(new Dictionary<string, object> { { "data", pItems.ToList() } });
    }

    internal static string Json(Dictionary<string, object> pObject)
    {
        return JsonSerializer.Serialize(pObject);
    }

    /// <summary>Prints a feed or an app request and keeps it; its id.</summary>
    internal static string Post(string pText)
    {
        Console.WriteLine(pText);
        lock (s_lock)
        {
            s_posts.Add(pText);
            return Current.User.Id + "_" + s_posts.Count.ToString(CultureInfo.InvariantCulture);
        }
    }
    #endregion
}
