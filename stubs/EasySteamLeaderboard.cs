// Stand-in for the missing parts of the Easy Steam Leaderboard asset (the store singleton and its
// UI); its data types are src/EasySteamLeaderboard/Datatypes.cs. Boards are kept in memory and rank
// the uploads: a board whose id contains "Speedrun" lowest first, all others highest first; one entry
// per persona name, replaced only by a better score (Steam's KeepBest).
// It uses types of src (ESL_Leaderboard, ESL_LeaderboardEntryUI, ...), so it is compiled with src
// into the Game assembly, as it would be in Unity's Assembly-CSharp.
using System;
using System.Collections.Generic;
using System.Linq;
using Steamworks;
using UnityEngine;
using EasySteamLeaderboard;

namespace EasySteamLeaderboard
{
    public enum ESL_ResultCode
    {
        Success,
    }

    public class RFG_ESL_Singleton<T> where T : class, new()
    {
        private static T instance;

        public static T Instance
        {
            get { return instance ?? (instance = new T()); }
        }
    }

    public class EasySteamLeaderboards : RFG_ESL_Singleton<EasySteamLeaderboards>
    {
        // board id -> entries in rank order (rank = index + 1)
        private static readonly Dictionary<string, List<ESL_LeaderboardEntry>> boards = new Dictionary<string, List<ESL_LeaderboardEntry>>();

        /// <summary>Empties every board (for tests and the host).</summary>
        public static void ResetBoards()
        {
            boards.Clear();
        }

        /// <summary>Answers the entries ranked start..end (1-based, inclusive) and the user's own entry.</summary>
        public void GetLeaderboard(string id, Action<ESL_Leaderboard> onComplete, int start, int end)
        {
            List<ESL_LeaderboardEntry> entries = Board(id);
            ESL_Leaderboard result = new ESL_Leaderboard();
            result.ID = id;
            result.resultCode = ESL_ResultCode.Success;
            result.GlobalEntries = new List<ESL_LeaderboardEntry>();
            for (int rank = Math.Max(start, 1); rank <= end && rank <= entries.Count; rank++)
            {
                result.GlobalEntries.Add(new ESL_LeaderboardEntry(entries[rank - 1]));
            }
            result.SteamUserEntry = UserEntry(entries);
            result.FriendsEntries = new List<ESL_LeaderboardEntry>();
            if (result.SteamUserEntry != null)
            {
                result.FriendsEntries.Add(new ESL_LeaderboardEntry(result.SteamUserEntry));
            }
            onComplete(result);
        }

        /// <summary>Keeps the user's best score on the board and answers the user's entry after it.</summary>
        public void UploadScoreToLeaderboard(string id, int score, Action<ESL_UploadResult> onComplete)
        {
            List<ESL_LeaderboardEntry> entries = Board(id);
            bool lowestFirst = id.Contains("Speedrun");
            ESL_LeaderboardEntry mine = entries.Find(entry => entry.PlayerName == SteamFriends.GetPersonaName());
            if (mine == null)
            {
                entries.Add(new ESL_LeaderboardEntry(SteamFriends.GetPersonaName(), score.ToString(), 0));
            }
            else if (lowestFirst ? score < int.Parse(mine.Score) : score > int.Parse(mine.Score))
            {
                mine.Score = score.ToString();
            }
            // LINQ ordering is stable: on a tie the earlier entry stays ahead.
            List<ESL_LeaderboardEntry> ranked = (lowestFirst
                ? entries.OrderBy(entry => int.Parse(entry.Score))
                : entries.OrderByDescending(entry => int.Parse(entry.Score))).ToList();
            entries.Clear();
            entries.AddRange(ranked);
            for (int i = 0; i < entries.Count; i++)
            {
                entries[i].GlobalRank = i + 1;
            }
            ESL_UploadResult result = new ESL_UploadResult();
            result.resultCode = ESL_ResultCode.Success;
            result.updatedEntry = UserEntry(entries);
            if (onComplete != null)
            {
                onComplete(result);
            }
        }

        private static List<ESL_LeaderboardEntry> Board(string id)
        {
            if (!boards.TryGetValue(id, out List<ESL_LeaderboardEntry> entries))
            {
                entries = new List<ESL_LeaderboardEntry>();
                boards[id] = entries;
            }
            return entries;
        }

        private static ESL_LeaderboardEntry UserEntry(List<ESL_LeaderboardEntry> entries)
        {
            ESL_LeaderboardEntry mine = entries.Find(entry => entry.PlayerName == SteamFriends.GetPersonaName());
            return mine == null ? null : new ESL_LeaderboardEntry(mine);
        }
    }
}

/// <summary>
/// Shows a board: FetchLeaderboardWithID replaces the rows under EntriesParent with copies of
/// EntryPrefab, one per entry of the chosen filter, and fills UserEntry with the user's own entry.
/// </summary>
public class ESL_LeaderboardUI : MonoBehaviour
{
    public enum LeaderboardFilter
    {
        Global,
        Friends,
    }

    public LeaderboardFilter filter = LeaderboardFilter.Global;
    public Transform EntriesParent;
    public ESL_LeaderboardEntryUI EntryPrefab;
    public ESL_LeaderboardEntryUI UserEntry;

    private string currentId;
    private int currentStart;
    private int currentEnd;

    private void OnEnable()
    {
        ESL_LeaderboardFilterSelector.onFilterSelected += OnFilterSelected;
    }

    private void OnDisable()
    {
        ESL_LeaderboardFilterSelector.onFilterSelected -= OnFilterSelected;
    }

    private void OnFilterSelected(LeaderboardFilter selected)
    {
        filter = selected;
        if (currentId != null)
        {
            FetchLeaderboardWithID(currentId, currentStart, currentEnd);
        }
    }

    public void FetchLeaderboardWithID(string id, int start, int end)
    {
        currentId = id;
        currentStart = start;
        currentEnd = end;
        RFG_ESL_Singleton<EasySteamLeaderboards>.Instance.GetLeaderboard(id, (ESL_Leaderboard result) =>
        {
            foreach (Transform row in EntriesParent)
            {
                Destroy(row.gameObject);
            }
            List<ESL_LeaderboardEntry> entries = filter == LeaderboardFilter.Friends ? result.FriendsEntries : result.GlobalEntries;
            foreach (ESL_LeaderboardEntry entry in entries)
            {
                Instantiate(EntryPrefab, EntriesParent).Initialize(entry);
            }
            if (UserEntry != null)
            {
                UserEntry.Initialize(result.SteamUserEntry);
            }
        }, start, end);
    }
}
