// Stand-in for the game's web server: an HTTP server on the loopback address of the asset
// Missions/MissionInfo that answers the actions of WebDatabase at the paths of the same asset (whose
// salt checks each request's token), from its own store, and serves the music playlist and clips.
// Facebook access tokens are turned into their user by Facebook's sign-in service (its stand-in).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace GameServer
{
    internal sealed class Track
    {
        public string File { get; set; }
        public string Description { get; set; }
        public int Seconds { get; set; }
    }

    internal sealed class Offer
    {
        public int OfferId { get; set; }
        public string LanguageId { get; set; }
        public bool IsEmailRequired { get; set; }
        public string AfterLoginHeader { get; set; }
        public string AfterLoginMessage { get; set; }
        public string OnNoEmailPermissionMessage { get; set; }
        /// <summary>The text answered to whoever takes the offer.</summary>
        public string Answer { get; set; }
    }

    /// <summary>The stand-in's own settings, server.json beside the assembly.</summary>
    internal sealed class Settings
    {
        public List<Track> Playlist { get; set; } = new List<Track>();
        public Offer Message { get; set; }
    }

    public sealed class Server : IDisposable
    {
        private const string FB_LOAD = "#LOAD FACEBOOK#";
        private const string FB_SAVE = "#SAVE FACEBOOK#";
        private const string FB_CREATE = "#CREATE FACEBOOK#";
        private static readonly string[] s_tokenFields = { "name", "saved_game", "pass_hash", "access_token", "email", "score", "table_name" };

        private readonly object m_lock = new object();
        private readonly HttpListener m_listener = new HttpListener();
        private readonly Dictionary<string, int> m_actions = new Dictionary<string, int>(StringComparer.Ordinal);
        private readonly string m_basePath;
        private readonly string m_salt;
        private readonly Settings m_settings;
        private readonly Store m_store;
        private bool m_isStopped;

        private Server(string pMissionInfoPath, string pStorePath)
        {
            string[] held;
            using (JsonDocument json = JsonDocument.Parse(File.ReadAllText(pMissionInfoPath)))
            {
                held = json.RootElement.GetProperty("content").EnumerateArray().Select(e => e.GetString() ?? string.Empty).ToArray();
            }
            m_listener.Prefixes.Add(held[0]);
            m_basePath = new Uri(held[0]).AbsolutePath;
            m_salt = held[2];
            for (int i = 1; i < held.Length; i++)
            {
                if (i != 2 && held[i].Length > 0)
                {
                    m_actions[held[i].TrimStart('/')] = i;
                }
            }
            string settingsPath = Path.Combine(AppContext.BaseDirectory, "server.json");
            m_settings = File.Exists(settingsPath)
                ? JsonSerializer.Deserialize<Settings>(File.ReadAllText(settingsPath), new JsonSerializerOptions { PropertyNameCaseInsensitive = true })
                : new Settings();
            m_settings.Playlist = m_settings.Playlist ?? new List<Track>();
            m_store = new Store(pStorePath);
        }

        /// <summary>Listens on the address of content[0] of the MissionInfo asset; the store is kept in pStorePath.</summary>
        public static Server Start(string pMissionInfoPath, string pStorePath)
        {
            Server server = new Server(pMissionInfoPath, pStorePath);
            server.m_listener.Start();
            Task.Run(server.Listen);
            return server;
        }

        public void Stop()
        {
            lock (m_lock)
            {
                if (m_isStopped)
                {
                    return;
                }
                m_isStopped = true;
                m_listener.Stop();
                m_listener.Close();
            }
        }

        public void Dispose()
        {
            Stop();
        }

        internal static string Sha1(string pText)
        {
            return Convert.ToHexStringLower(SHA1.HashData(Encoding.UTF8.GetBytes(pText)));
        }

        #region HTTP
        private async Task Listen()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = await m_listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                _ = Task.Run(() => Serve(context));
            }
        }

        private void Serve(HttpListenerContext pContext)
        {
            int status = 200;
            string type = "text/plain; charset=utf-8";
            byte[] body;
            try
            {
                string path = pContext.Request.Url.AbsolutePath;
                path = path.StartsWith(m_basePath, StringComparison.Ordinal) ? path.Substring(m_basePath.Length) : null;
                int action;
                if (path == "music/playlist")
                {
                    body = Encoding.UTF8.GetBytes(string.Join("<br>", m_settings.Playlist.Select(t =>
                        t.File + "|" + t.Description + "|" + t.Seconds.ToString(CultureInfo.InvariantCulture))));
                }
                else if (path != null && m_settings.Playlist.Any(t => path == "music/" + t.File + ".ogg"))
                {
                    type = "audio/ogg";
                    body = new byte[16]; // a blank clip
                }
                else if (path != null && m_actions.TryGetValue(path, out action))
                {
                    Dictionary<string, string> form = ReadForm(pContext.Request);
                    lock (m_lock)
                    {
                        body = Encoding.UTF8.GetBytes(Answer(action, form));
                    }
                }
                else
                {
                    status = 404;
                    body = Encoding.UTF8.GetBytes("NOT FOUND");
                }
            }
            catch (Exception e)
            {
                status = 500;
                body = Encoding.UTF8.GetBytes("ERROR: " + e.Message);
            }
            try
            {
                pContext.Response.StatusCode = status;
                pContext.Response.ContentType = type;
                pContext.Response.ContentLength64 = body.Length;
                pContext.Response.OutputStream.Write(body, 0, body.Length);
                pContext.Response.Close();
            }
            catch (Exception)
            {
                // the client left, or the server was stopped
            }
        }

        /// <summary>The fields of a url-encoded form (the body) and of the query string.</summary>
        private static Dictionary<string, string> ReadForm(HttpListenerRequest pRequest)
        {
            Dictionary<string, string> form = new Dictionary<string, string>(StringComparer.Ordinal);
            string text = pRequest.Url.Query.TrimStart('?');
            if (pRequest.HasEntityBody)
            {
                using (StreamReader reader = new StreamReader(pRequest.InputStream, Encoding.UTF8))
                {
                    text += "&" + reader.ReadToEnd();
                }
            }
            foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int equals = pair.IndexOf('=');
                string key = WebUtility.UrlDecode(equals < 0 ? pair : pair.Substring(0, equals));
                form[key] = equals < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(equals + 1));
            }
            return form;
        }
        #endregion

        #region Actions
        private static string Field(Dictionary<string, string> pForm, string pName)
        {
            string value;
            return pForm.TryGetValue(pName, out value) ? value : null;
        }

        private bool IsTokenRight(Dictionary<string, string> pForm)
        {
            string text = string.Concat(s_tokenFields.Select(f => Field(pForm, f) ?? string.Empty)) + m_salt;
            return Field(pForm, "token") == Sha1(text);
        }

        /// <summary>The Facebook user (its id) of an access token, or null when the token is not valid.</summary>
        private static string FacebookUser(string pAccessToken)
        {
            return FacebookService.UserIdOfToken(pAccessToken);
        }

        /// <summary>The account of the credentials: Facebook (name "#LOAD FACEBOOK#" or "#SAVE FACEBOOK#" and access_token) or name and pass_hash.</summary>
        private Account Authenticate(Dictionary<string, string> pForm, out string pError)
        {
            string name = Field(pForm, "name");
            Account account;
            pError = null;
            if (name == FB_LOAD || name == FB_SAVE)
            {
                string user = FacebookUser(Field(pForm, "access_token"));
                account = user == null ? null : m_store.FindByFacebook(user);
                if (user == null)
                {
                    pError = "ERROR: INVALID ACCESS TOKEN!";
                }
                else if (account == null)
                {
                    pError = "ERROR: ACCOUNT NOT FOUND!";
                }
                return account;
            }
            account = string.IsNullOrEmpty(name) ? null : m_store.FindByName(name);
            if (account == null)
            {
                pError = "ERROR: ACCOUNT NOT FOUND!";
            }
            else if (account.PassHash == null || account.PassHash != Field(pForm, "pass_hash"))
            {
                pError = "ERROR: WRONG PASSWORD!";
                account = null;
            }
            return account;
        }

        private string Answer(int pAction, Dictionary<string, string> pForm)
        {
            if (!IsTokenRight(pForm))
            {
                return "ERROR: WRONG TOKEN!";
            }
            string answer = AnswerAction(pAction, pForm);
            if (pAction == 3 || pAction == 5 || pAction == 6 || pAction == 9 || pAction == 10 || pAction == 16 || pAction == 18 || pAction == 21)
            {
                m_store.Save();
            }
            return answer;
        }

        private string AnswerAction(int pAction, Dictionary<string, string> pForm)
        {
            DateTime now = DateTime.UtcNow;
            string name = Field(pForm, "name");
            string savedGame = Field(pForm, "saved_game") ?? string.Empty;
            string table = Field(pForm, "table_name");
            int score;
            bool hasScore = int.TryParse(Field(pForm, "score"), NumberStyles.Integer, CultureInfo.InvariantCulture, out score);
            int platform;
            int.TryParse(Field(pForm, "platform"), NumberStyles.Integer, CultureInfo.InvariantCulture, out platform);
            switch (pAction)
            {
                case 4:
                    return !Store.IsValidName(name) ? "ERROR: INVALID NAME!" : m_store.FindByName(name) != null ? "ERROR: NAME ALREADY TAKEN!" : "OK";
                case 5:
                    return CreateAccount(pForm);
                case 17:
                    Offer offer = m_settings.Message;
                    return offer == null ? string.Empty : string.Join("#", offer.OfferId.ToString(CultureInfo.InvariantCulture), offer.LanguageId,
                        offer.IsEmailRequired ? "1" : "0", offer.AfterLoginHeader, offer.AfterLoginMessage, offer.OnNoEmailPermissionMessage);
                case 18:
                    return TakeOffer(pForm, now);
            }
            string error;
            Account account = Authenticate(pForm, out error);
            if (account == null)
            {
                return error;
            }
            if ((pAction == 6 || pAction == 7 || pAction == 19 || pAction == 20 || pAction == 21) && string.IsNullOrEmpty(table))
            {
                return "ERROR: NO TABLE NAME!";
            }
            if ((pAction == 6 || pAction == 20 || pAction == 21) && !hasScore)
            {
                return "ERROR: NO SCORE!";
            }
            switch (pAction)
            {
                case 1:
                    return Sha1(account.SavedGame + m_salt) + ";" + account.SavedGame;
                case 3:
                    account.SavedGame = savedGame;
                    return "OK";
                case 16:
                    if (name == FB_LOAD || name == FB_SAVE)
                    {
                        return "ERROR: ALREADY A FACEBOOK ACCOUNT!";
                    }
                    string user = FacebookUser(Field(pForm, "access_token"));
                    Account other = user == null ? null : m_store.FindByFacebook(user);
                    if (user == null)
                    {
                        return "ERROR: INVALID ACCESS TOKEN!";
                    }
                    if (other != null && other != account)
                    {
                        return "ERROR: FACEBOOK ACCOUNT ALREADY IN USE!";
                    }
                    account.FacebookUser = user;
                    account.PassHash = null;
                    return "OK";
                case 6:
                    return m_store.SubmitScore(account, table, score, platform, now);
                case 7:
                    return m_store.GetScores(account, table, now);
                case 8:
                    return string.Join("#", account.Friends);
                case 9:
                    if (savedGame == account.Name)
                    {
                        return "ERROR: YOU ARE ALWAYS YOUR FRIEND\nNEVER FORGET THIS!";
                    }
                    if (m_store.FindByName(savedGame) == null)
                    {
                        return "ERROR: USER NOT FOUND!";
                    }
                    if (!account.Friends.Contains(savedGame))
                    {
                        account.Friends.Add(savedGame);
                    }
                    return "OK";
                case 10:
                    account.Friends.Remove(savedGame);
                    return "OK";
                case 19:
                    return m_store.GetReplays(account, table);
                case 20:
                    return m_store.GetReplay(table, savedGame, score);
                case 21:
                    if (savedGame.Length == 0)
                    {
                        return "ERROR: NO REPLAY DATA!";
                    }
                    m_store.SubmitReplay(account, table, score, platform, savedGame, now);
                    return "OK";
                default:
                    return "ERROR: UNKNOWN ACTION!";
            }
        }

        /// <summary>Action 5: name, pass_hash and email, or name "#CREATE FACEBOOK#" and access_token.</summary>
        private string CreateAccount(Dictionary<string, string> pForm)
        {
            string name = Field(pForm, "name");
            string email = Field(pForm, "email");
            email = string.IsNullOrEmpty(email) || email == "undefined" ? null : email;
            if (name == FB_CREATE)
            {
                string user = FacebookUser(Field(pForm, "access_token"));
                if (user == null)
                {
                    return "ERROR: INVALID ACCESS TOKEN!";
                }
                if (m_store.FindByFacebook(user) != null)
                {
                    return "ERROR: ACCOUNT ALREADY EXISTS!";
                }
                m_store.Create(m_store.FreeName(FacebookService.UserOfToken(Field(pForm, "access_token"))), null, user, email);
                return "OK";
            }
            if (!Store.IsValidName(name))
            {
                return "ERROR: INVALID NAME!";
            }
            if (m_store.FindByName(name) != null)
            {
                return "ERROR: NAME ALREADY TAKEN!";
            }
            if (string.IsNullOrEmpty(Field(pForm, "pass_hash")))
            {
                return "ERROR: NO PASSWORD!";
            }
            m_store.Create(name, Field(pForm, "pass_hash"), null, email);
            return "OK";
        }

        /// <summary>Action 18: name = offer id, saved_game = language, access_token, email.</summary>
        private string TakeOffer(Dictionary<string, string> pForm, DateTime pNow)
        {
            Offer offer = m_settings.Message;
            int offerId;
            if (offer == null || !int.TryParse(Field(pForm, "name"), NumberStyles.Integer, CultureInfo.InvariantCulture, out offerId) || offerId != offer.OfferId)
            {
                return "ERROR: OFFER NOT FOUND!";
            }
            string user = FacebookUser(Field(pForm, "access_token"));
            if (user == null)
            {
                return "ERROR: INVALID ACCESS TOKEN!";
            }
            Account account = m_store.FindByFacebook(user);
            if (account == null)
            {
                return "ERROR: ACCOUNT NOT FOUND!";
            }
            string email = Field(pForm, "email");
            if (string.IsNullOrEmpty(email))
            {
                // the game sends no address when it has the e-mail permission: it is asked of Facebook
                email = FacebookService.EmailOfToken(Field(pForm, "access_token"));
            }
            if (offer.IsEmailRequired && string.IsNullOrEmpty(email))
            {
                return "ERROR: NO EMAIL PERMISSION!";
            }
            m_store.TakeOffer(account, offerId, Field(pForm, "saved_game"), email, pNow);
            return offer.Answer ?? "OK";
        }
        #endregion
    }
}
