// Stand-in for Reign's score and achievement API (no score service here): Init and sign-in
// succeed; reported scores and achievements are kept in memory and answered back; the native pages
// only print a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Reign
{
    public enum ScoreAPIs { Reign_Scores, GameCenter_and_Reign_Scores, GoogleGamesServices_and_Reign_Scores }
    public enum LeaderboardSortOrders { High_Score_Wins }
    public enum LeaderbaordScoreFormats { Unknown }
    public enum LeaderboardScoreTimeFormats { Score_Is_Seconds }

    public class LeaderboardDesc
    {
        public string ID, Desc, iOS_GameCenter_ID, Android_GooglePlay_ID, Android_GameCircle_ID;
        public LeaderboardSortOrders SortOrder;
        public LeaderbaordScoreFormats ScoreFormat;
        public int ScoreFormat_DecimalPlaces;
        public LeaderboardScoreTimeFormats ScoreTimeFormat;
        public Guid Editor_ReignScores_ID, WinRT_ReignScores_ID, WP8_ReignScores_ID, BB10_ReignScores_ID, iOS_ReignScores_ID,
            Android_ReignScores_ID, Win32_ReignScores_ID, OSX_ReignScores_ID, Linux_ReignScores_ID;
    }

    public class AchievementDesc
    {
        public string ID, Name, Desc, iOS_GameCenter_ID, Android_GooglePlay_ID, Android_GameCircle_ID;
        public int PercentCompletedAtValue;
        public bool IsIncremental;
        public Guid Editor_ReignScores_ID, WinRT_ReignScores_ID, WP8_ReignScores_ID, BB10_ReignScores_ID, iOS_ReignScores_ID,
            Android_ReignScores_ID, Win32_ReignScores_ID, OSX_ReignScores_ID, Linux_ReignScores_ID;
    }

    public class ScoreDesc
    {
        public string ReignScores_ServicesURL, ReignScores_GameKey, ReignScores_UserKey;
        public LeaderboardDesc[] LeaderboardDescs;
        public AchievementDesc[] AchievementDescs;
        public ScoreAPIs Editor_ScoreAPI, WinRT_ScoreAPI, WP8_ScoreAPI, BB10_ScoreAPI, iOS_ScoreAPI, Android_ScoreAPI, Win32_ScoreAPI, OSX_ScoreAPI, Linux_ScoreAPI;
        public string Editor_ReignScores_GameID, WinRT_ReignScores_GameID, WP8_ReignScores_GameID, BB10_ReignScores_GameID, iOS_ReignScores_GameID,
            Android_ReignScores_GameID, Win32_ReignScores_GameID, OSX_ReignScores_GameID, Linux_ReignScores_GameID;
    }

    public class Achievement
    {
        public string ID;
        public float PercentComplete;
    }

    public static class ScoreManager
    {
        // The signed-in player's name in the score rows.
        public static string PlayerName = "Me";
        // leaderboard ID -> player name -> best score; achievement ID -> best percent complete.
        public static readonly Dictionary<string, Dictionary<string, float>> Scores = new Dictionary<string, Dictionary<string, float>>();
        public static readonly Dictionary<string, float> Achievements = new Dictionary<string, float>();

        /// <summary>
        /// Ignores desc and the other arguments and always reports success at once with no error
        /// text, where Reign's Init sets up the score service that desc names for the platform and
        /// can report a failure.
        /// </summary>
        public static void Init(ScoreDesc desc, Action<bool, string> createdCallback, int x, int y, string packageName)
        {
            if (createdCallback != null) createdCallback(true, null);
        }

        /// <summary>
        /// Always succeeds at once without any sign-in step, where Reign's Authenticate signs the
        /// player in to the chosen service and can fail.
        /// </summary>
        public static void Authenticate(Action<bool, string> callback)
        {
            if (callback != null) callback(true, null);
        }

        /// <summary>
        /// Empty in this stub, so nothing is signed out and the static Scores and Achievements are
        /// kept; Reign's Logout signs the player out.
        /// </summary>
        public static void Logout() { }

        public static void ReportScore(string leaderboardID, float score, Action<bool, string> callback)
        {
            Dictionary<string, float> board;
            if (!Scores.TryGetValue(leaderboardID, out board)) Scores[leaderboardID] = board = new Dictionary<string, float>();
            float best;
            if (!board.TryGetValue(PlayerName, out best) || score > best) board[PlayerName] = score;
            if (callback != null) callback(true, null);
        }

        // Rows "rank|name|score" joined by '~', best score first; offset is the first rank wanted
        // (1 = top) and range the number of rows.
        public static void RequestScores(string leaderboardID, int offset, int range, Action<string, bool, string> callback)
        {
            Dictionary<string, float> board;
            IEnumerable<KeyValuePair<string, float>> rows = Scores.TryGetValue(leaderboardID, out board) ? board.OrderByDescending(kv => kv.Value) : Enumerable.Empty<KeyValuePair<string, float>>();
            int first = Math.Max(offset, 1);
            string text = string.Join("~", rows.Select((kv, i) => (i + 1) + "|" + kv.Key + "|" + kv.Value.ToString(CultureInfo.InvariantCulture))
                .Skip(first - 1).Take(Math.Max(range, 0)));
            if (callback != null) callback(text, true, null);
        }

        public static void ReportAchievement(string achievementID, float percentComplete, Action<bool, string> callback)
        {
            float best;
            if (!Achievements.TryGetValue(achievementID, out best) || percentComplete > best) Achievements[achievementID] = percentComplete;
            if (callback != null) callback(true, null);
        }

        public static void RequestAchievements(Action<Achievement[], bool, string> callback)
        {
            Achievement[] list = Achievements.Select(kv => new Achievement { ID = kv.Key, PercentComplete = kv.Value }).ToArray();
            if (callback != null) callback(list, true, null);
        }

        public static void ShowNativeScoresPage(string leaderboardID, Action<bool, string> callback)
        {
            Debug.Log("ScoreManager: showing the scores page of " + leaderboardID);
            if (callback != null) callback(true, null);
        }

        public static void ShowNativeAchievementsPage(Action<bool, string> callback)
        {
            Debug.Log("ScoreManager: showing the achievements page");
            if (callback != null) callback(true, null);
        }

        public static void GooglePlusUpdate(string packageName, int x, int y, bool visible, int size) { }

        public static void GooglePlusVisibility(bool visible) { }
    }
}
