// Stand-in for the Google Play Games plug-in: the leaderboard request and result types.
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardStart
    {
        TopScores,
        PlayerCentered
    }

    public enum LeaderboardCollection
    {
        Public,
        Social
    }

    public class LeaderboardScoreData
    {
        internal LeaderboardScoreData(ulong approximateCount, IScore[] scores)
        {
            ApproximateCount = approximateCount;
            Scores = scores;
        }

        public ulong ApproximateCount { get; private set; }
        public IScore[] Scores { get; private set; }
    }
}
