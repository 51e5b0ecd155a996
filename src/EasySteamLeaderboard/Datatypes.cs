using System.Collections.Generic;

namespace EasySteamLeaderboard
{
    /// <summary>
    /// The two entry lists are not created here, so they are null until assigned.
    /// </summary>
    public class ESL_Leaderboard
    {
        public string ID;
        public List<ESL_LeaderboardEntry> GlobalEntries;
        public List<ESL_LeaderboardEntry> FriendsEntries;
        public ESL_LeaderboardEntry SteamUserEntry;
        public ESL_ResultCode resultCode;
    }

    /// <summary>
    /// Simple leaderboard entry structure
    /// </summary>
    public class ESL_LeaderboardEntry
    {
        public string PlayerName;
        public string Score;
        /// <summary>
        /// Rank is an int while Score is kept as a string, so sorting by Score compares text.
        /// </summary>
        public int GlobalRank; // a.k.a. Position

        public ESL_LeaderboardEntry() { }
        public ESL_LeaderboardEntry(string name, string score, int rank)
        {
            PlayerName = name;
            Score = score;
            GlobalRank = rank;
        }
        /// <summary>
        /// Copies the three fields. Strings are immutable, so the copy shares no changeable state
        /// with the source.
        /// </summary>
        public ESL_LeaderboardEntry(ESL_LeaderboardEntry entry)
        {
            PlayerName = entry.PlayerName;
            Score = entry.Score;
            GlobalRank = entry.GlobalRank;
        }
    }

    /// <summary>
    /// Class used to return the result of an upload attempt, including the updated leaderboard entry
    /// </summary>
    public class ESL_UploadResult
    {
        public ESL_LeaderboardEntry updatedEntry;
        public ESL_ResultCode resultCode;
    }
}
