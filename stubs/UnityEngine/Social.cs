// Stand-in for the engine's social API: one local player whose scores stay in memory.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>Set by a test to make the next sign-ins fail.</summary>
        public static bool refuseSignIn;

        private static LocalUser user = new LocalUser();
        // Leaderboard id -> user id -> best (lowest) value.
        private static readonly Dictionary<string, Dictionary<string, long>> scores = new Dictionary<string, Dictionary<string, long>>();

        public static ILocalUser localUser
        {
            get { return user; }
        }

        /// <summary>Keeps the value if it is the user's first or lowest on that leaderboard.</summary>
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Host.Log.Add("ReportScore " + board + " " + score);
            Dictionary<string, long> boardScores;
            if (!scores.TryGetValue(board, out boardScores))
            {
                boardScores = new Dictionary<string, long>();
                scores[board] = boardScores;
            }
            long best;
            if (!boardScores.TryGetValue(user.id, out best) || score < best)
            {
                boardScores[user.id] = score;
            }
            if (callback != null)
            {
                callback(true);
            }
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Host.Log.Add("ReportProgress " + achievementID + " " + progress);
            if (callback != null)
            {
                callback(true);
            }
        }

        /// <summary>Calls back with the known profiles (the local user) among the asked ids.</summary>
        public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            List<IUserProfile> found = new List<IUserProfile>();
            if (Array.IndexOf(userIDs, user.id) >= 0)
            {
                found.Add(user);
            }
            callback(found.ToArray());
        }

        /// <summary>The scores of a leaderboard, lowest value first.</summary>
        internal static IScore[] ScoresOf(string board)
        {
            List<IScore> list = new List<IScore>();
            Dictionary<string, long> boardScores;
            if (scores.TryGetValue(board, out boardScores))
            {
                foreach (KeyValuePair<string, long> pair in boardScores)
                {
                    list.Add(new Score(board, pair.Key, pair.Value));
                }
            }
            list.Sort((a, b) => a.value.CompareTo(b.value));
            return list.ToArray();
        }

        /// <summary>Forgets all scores and the sign-in, and lets sign-in succeed again.</summary>
        internal static void Reset()
        {
            scores.Clear();
            user = new LocalUser();
            refuseSignIn = false;
        }

        private class LocalUser : ILocalUser
        {
            private bool signedIn;

            public string id
            {
                // The id and name are fixed in this stub, whatever sign-in does; in Unity they
                // come from the signed-in platform account.
                get { return "local"; }
            }

            public string userName
            {
                get { return "Player"; }
            }

            public bool authenticated
            {
                get { return signedIn; }
            }

            public void Authenticate(Action<bool> callback)
            {
                signedIn = !refuseSignIn;
                if (callback != null)
                {
                    callback(signedIn);
                }
            }
        }

        private class Score : IScore
        {
            private readonly string board;
            private readonly string user;
            private readonly long score;

            public Score(string board, string user, long score)
            {
                this.board = board;
                this.user = user;
                this.score = score;
            }

            public string leaderboardID
            {
                get { return board; }
            }

            public string userID
            {
                get { return user; }
            }

            public long value
            {
                get { return score; }
            }

            public string formattedValue
            {
                get { return score.ToString(); }
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string id { get; }
        string userName { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
        string leaderboardID { get; }
        string userID { get; }
        long value { get; }
        string formattedValue { get; }
    }

    public enum LeaderboardTimeSpan
    {
        Daily,
        Weekly,
        AllTime
    }
}
