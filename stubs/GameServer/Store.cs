// Stand-in for the game's web server: its store (accounts, saved games, scores, friends, replays,
// taken offers), kept in a JSON file across runs, and the answers computed from it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
    internal sealed class Account
    {
        public string Name { get; set; }
        /// <summary>SHA1 hex of the password; null for an account that logs in through Facebook only.</summary>
        public string PassHash { get; set; }
        /// <summary>The id of the Facebook user whose account this is.</summary>
        public string FacebookUser { get; set; }
        public string Email { get; set; }
        public string SavedGame { get; set; } = string.Empty;
        public List<string> Friends { get; set; } = new List<string>();
    }

    internal sealed class ScoreEntry
    {
        public int Score { get; set; }
        public int Platform { get; set; }
        public DateTime Time { get; set; }
    }

    internal sealed class Replay
    {
        public string Name { get; set; }
        public int Score { get; set; }
        public int Platform { get; set; }
        public DateTime Time { get; set; }
        public string Data { get; set; }
    }

    internal sealed class Table
    {
        /// <summary>
        /// Per account, oldest first: its best submission, then each later one that is the best
        /// since its time. The best of any period up to now is the first entry inside it.
        /// </summary>
        public Dictionary<string, List<ScoreEntry>> Scores { get; set; } = new Dictionary<string, List<ScoreEntry>>();
        public List<Replay> Replays { get; set; } = new List<Replay>();
    }

    internal sealed class TakenOffer
    {
        public int OfferId { get; set; }
        public string Account { get; set; }
        public string Language { get; set; }
        public string Email { get; set; }
        public DateTime Time { get; set; }
    }

    internal sealed class StoreData
    {
        public List<Account> Accounts { get; set; } = new List<Account>();
        public Dictionary<string, Table> Tables { get; set; } = new Dictionary<string, Table>();
        public List<TakenOffer> TakenOffers { get; set; } = new List<TakenOffer>();
    }

    internal sealed class Store
    {
        public const string GLOBAL_TABLE = "GlobalRankingTable";
        private const int LIST_SIZE = 100;
        private const int REPLAY_COUNT = 10;
        private static readonly TimeSpan s_keptHistory = TimeSpan.FromDays(31);
        private static readonly JsonSerializerOptions s_json = new JsonSerializerOptions { WriteIndented = true };
        /// <summary>The separators of the answers' formats, which no name may hold.</summary>
        private static readonly char[] s_separators = { '#', ';', '?', '|' };

        private readonly string m_path;
        private readonly StoreData m_data;

        public Store(string pPath)
        {
            m_path = pPath;
            m_data = File.Exists(pPath) && new FileInfo(pPath).Length > 0
                ? JsonSerializer.Deserialize<StoreData>(File.ReadAllText(pPath), s_json)
                : new StoreData();
        }

        public void Save()
        {
            string directory = Path.GetDirectoryName(Path.GetFullPath(m_path));
            Directory.CreateDirectory(directory);
            string temp = m_path + ".tmp";
            File.WriteAllText(temp, JsonSerializer.Serialize(m_data, s_json));
            File.Move(temp, m_path, true);
        }

        #region Accounts
        public Account FindByName(string pName)
        {
            return m_data.Accounts.FirstOrDefault(a => a.Name == pName);
        }

        public Account FindByFacebook(string pUser)
        {
            return m_data.Accounts.FirstOrDefault(a => a.FacebookUser == pUser);
        }

        /// <summary>A name fits the answers' formats: not empty, no separator ('#', ';', '?', '|') and no control character.</summary>
        public static bool IsValidName(string pName)
        {
            return !string.IsNullOrWhiteSpace(pName) && pName.Length <= 40
                && pName.IndexOfAny(s_separators) < 0 && !pName.Any(char.IsControl);
        }

        /// <summary>The wanted name made valid, with a number added when it is used.</summary>
        public string FreeName(string pWanted)
        {
            string name = new string((pWanted ?? string.Empty).Where(c => !s_separators.Contains(c) && !char.IsControl(c)).ToArray()).Trim();
            name = name.Length == 0 ? "Player" : name.Length > 36 ? name.Substring(0, 36) : name;
            string candidate = name;
            for (int i = 2; FindByName(candidate) != null; i++)
            {
                candidate = name + i.ToString(CultureInfo.InvariantCulture);
            }
            return candidate;
        }

        public Account Create(string pName, string pPassHash, string pFacebookUser, string pEmail)
        {
            Account account = new Account { Name = pName, PassHash = pPassHash, FacebookUser = pFacebookUser, Email = pEmail };
            m_data.Accounts.Add(account);
            return account;
        }
        #endregion

        #region Scores
        private static bool IsLowerBetter(string pTable)
        {
            return pTable.EndsWith("Race", StringComparison.Ordinal);
        }

        private static bool IsBetter(string pTable, int pScore, int pThan)
        {
            return IsLowerBetter(pTable) ? pScore < pThan : pScore > pThan;
        }

        /// <summary>The order of scores: the better first, then the earlier.</summary>
        private static int CompareScores(string pTable, int pScoreA, DateTime pTimeA, int pScoreB, DateTime pTimeB)
        {
            return pScoreA != pScoreB ? (IsBetter(pTable, pScoreA, pScoreB) ? -1 : 1) : pTimeA.CompareTo(pTimeB);
        }

        private Table GetTable(string pTable, bool pCreate)
        {
            Table table;
            if (!m_data.Tables.TryGetValue(pTable, out table) && pCreate)
            {
                table = new Table();
                m_data.Tables[pTable] = table;
            }
            return table;
        }

        /// <summary>Answer of action 6: "NEW RECORD", "SUBMIT REPLAY" or "OK".</summary>
        public string SubmitScore(Account pAccount, string pTable, int pScore, int pPlatform, DateTime pNow)
        {
            Table table = GetTable(pTable, true);
            List<ScoreEntry> entries;
            if (!table.Scores.TryGetValue(pAccount.Name, out entries))
            {
                entries = new List<ScoreEntry>();
                table.Scores[pAccount.Name] = entries;
            }
            bool isRecord = entries.Count == 0 || IsBetter(pTable, pScore, entries[0].Score);
            ScoreEntry entry = new ScoreEntry { Score = pScore, Platform = pPlatform, Time = pNow };
            if (pTable == GLOBAL_TABLE)
            {
                // The total respect: the submitted value replaces the old one.
                entries.Clear();
                entries.Add(entry);
                return isRecord ? "NEW RECORD" : "OK";
            }
            entries.RemoveAll(e => !IsBetter(pTable, e.Score, pScore));
            entries.Add(entry);
            ScoreEntry best = entries[0];
            entries.RemoveAll(e => e != best && e.Time < pNow - s_keptHistory);
            if (isRecord)
            {
                return "NEW RECORD";
            }
            List<Replay> replays = BestReplays(pTable, table);
            return replays.Count < REPLAY_COUNT || IsBetter(pTable, pScore, replays[replays.Count - 1].Score) ? "SUBMIT REPLAY" : "OK";
        }

        private sealed class Ranked
        {
            public string Name;
            public ScoreEntry Entry;
        }

        /// <summary>Each account's best since pSince (those that pFilter lets in), best first.</summary>
        private static List<Ranked> Ranking(string pTable, Table pData, DateTime pSince, Func<string, bool> pFilter)
        {
            List<Ranked> ranking = new List<Ranked>();
            if (pData != null)
            {
                foreach (KeyValuePair<string, List<ScoreEntry>> pair in pData.Scores)
                {
                    ScoreEntry best = pFilter(pair.Key) ? pair.Value.FirstOrDefault(e => e.Time >= pSince) : null;
                    if (best != null)
                    {
                        ranking.Add(new Ranked { Name = pair.Key, Entry = best });
                    }
                }
            }
            ranking.Sort((a, b) =>
            {
                int order = CompareScores(pTable, a.Entry.Score, a.Entry.Time, b.Entry.Score, b.Entry.Time);
                return order != 0 ? order : string.CompareOrdinal(a.Name, b.Name);
            });
            return ranking;
        }

        /// <summary>
        /// Answer of action 7, six parts split by ';': "name#sc1#sc2#sc3#sc4#rk1#rk2#rk3#rk4#rk5" (sc1 all
        /// time, sc2 24 h, sc3 week, sc4 month; ranks 0-based for Friends, 24 h, week, month, all time),
        /// then the lists of Friends, 24 h, week, month and all time, "platform?name#score#...".
        /// </summary>
        public string GetScores(Account pAccount, string pTable, DateTime pNow)
        {
            Table table = GetTable(pTable, false);
            HashSet<string> friends = new HashSet<string>(pAccount.Friends) { pAccount.Name };
            List<Ranked>[] lists =
            {
                Ranking(pTable, table, DateTime.MinValue, friends.Contains),
                Ranking(pTable, table, pNow.AddDays(-1), n => true),
                Ranking(pTable, table, pNow.AddDays(-7), n => true),
                Ranking(pTable, table, pNow.AddDays(-30), n => true),
                Ranking(pTable, table, DateTime.MinValue, n => true),
            };
            string[] scores = new string[4];
            string[] ranks = new string[5];
            for (int i = 0; i < 5; i++)
            {
                Ranked own = lists[i].FirstOrDefault(r => r.Name == pAccount.Name);
                int rank = own == null ? lists[i].Count : lists[i].Count(r => IsBetter(pTable, r.Entry.Score, own.Entry.Score));
                ranks[i] = rank.ToString(CultureInfo.InvariantCulture);
                if (i > 0)
                {
                    scores[i == 4 ? 0 : i] = own == null ? "0" : own.Entry.Score.ToString(CultureInfo.InvariantCulture);
                }
            }
            string head = pAccount.Name + "#" + string.Join("#", scores) + "#" + string.Join("#", ranks);
            return head + ";" + string.Join(";", lists.Select(l => string.Join("#", l.Take(LIST_SIZE).Select(r =>
                r.Entry.Platform.ToString(CultureInfo.InvariantCulture) + "?" + r.Name + "#" + r.Entry.Score.ToString(CultureInfo.InvariantCulture)))));
        }
        #endregion

        #region Replays
        private static List<Replay> Sorted(string pTable, IEnumerable<Replay> pReplays)
        {
            List<Replay> sorted = pReplays.ToList();
            sorted.Sort((a, b) => CompareScores(pTable, a.Score, a.Time, b.Score, b.Time));
            return sorted;
        }

        private static List<Replay> BestReplays(string pTable, Table pData)
        {
            return pData == null ? new List<Replay>() : Sorted(pTable, pData.Replays).Take(REPLAY_COUNT).ToList();
        }

        private static Replay OwnBest(string pTable, Table pData, string pName)
        {
            return pData == null ? null : Sorted(pTable, pData.Replays.Where(r => r.Name == pName)).FirstOrDefault();
        }

        /// <summary>Answer of action 19: the best replays of the table and the account's own, "name;score;platform#...", best first.</summary>
        public string GetReplays(Account pAccount, string pTable)
        {
            Table table = GetTable(pTable, false);
            List<Replay> replays = BestReplays(pTable, table);
            Replay own = OwnBest(pTable, table, pAccount.Name);
            if (own != null && !replays.Contains(own))
            {
                replays.Add(own);
            }
            return string.Join("#", replays.Select(r => r.Name + ";" + r.Score.ToString(CultureInfo.InvariantCulture) + ";" + r.Platform.ToString(CultureInfo.InvariantCulture)));
        }

        public string GetReplay(string pTable, string pPlayer, int pScore)
        {
            Table table = GetTable(pTable, false);
            Replay replay = table == null ? null : table.Replays.FirstOrDefault(r => r.Name == pPlayer && r.Score == pScore);
            return replay == null ? "ERROR: REPLAY NOT FOUND!" : replay.Data;
        }

        /// <summary>Keeps the best replays of the table and the best one of each account.</summary>
        public void SubmitReplay(Account pAccount, string pTable, int pScore, int pPlatform, string pData, DateTime pNow)
        {
            Table table = GetTable(pTable, true);
            table.Replays.RemoveAll(r => r.Name == pAccount.Name && r.Score == pScore);
            table.Replays.Add(new Replay { Name = pAccount.Name, Score = pScore, Platform = pPlatform, Time = pNow, Data = pData });
            HashSet<Replay> kept = new HashSet<Replay>(BestReplays(pTable, table));
            foreach (string name in table.Replays.Select(r => r.Name).Distinct().ToList())
            {
                kept.Add(OwnBest(pTable, table, name));
            }
            table.Replays.RemoveAll(r => !kept.Contains(r));
        }
        #endregion

        #region Offers
        public void TakeOffer(Account pAccount, int pOfferId, string pLanguage, string pEmail, DateTime pNow)
        {
            if (!m_data.TakenOffers.Any(t => t.OfferId == pOfferId && t.Account == pAccount.Name))
            {
                m_data.TakenOffers.Add(new TakenOffer { OfferId = pOfferId, Account = pAccount.Name, Language = pLanguage, Email = pEmail, Time = pNow });
            }
        }
        #endregion
    }
}
