// Stand-in for the Google Play Games plug-in: leaderboards read from the engine's Social stand-in.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private static readonly PlayGamesPlatform instance = new PlayGamesPlatform();

        private PlayGamesPlatform()
        {
        }

        public static PlayGamesPlatform Instance
        {
            get { return instance; }
        }

        public static void Activate()
        {
            Host.Log.Add("PlayGamesPlatform.Activate");
        }

        /// <summary>Calls back at once with the board's lowest rowCount scores; the time span is not filtered.</summary>
        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection, LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            IScore[] all = Social.ScoresOf(leaderboardId);
            IScore[] rows = new IScore[Math.Min(rowCount, all.Length)];
            Array.Copy(all, rows, rows.Length);
            callback(new LeaderboardScoreData((ulong)all.Length, rows));
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            Host.Log.Add("ShowLeaderboardUI " + leaderboardId);
        }
    }
}
