/*
 * Wraps Steamworks and EasySteamLeaderboard in a persistent singleton. The object is kept across
 * scenes only when PlayerInterface.IsSTEAMvar is true, and Start caches the Steam persona name
 * once Steam has initialized. Static helpers set achievements and upload leaderboard scores.
 * Survival uploads compare against STEAM_playerMaxScore, which SetSteamSurvivalMyScore fills
 * asynchronously; until its callback runs, the cached value stays at whatever it was before, 0 at
 * first. Uploads do nothing while playerName is null.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Steamworks;
using EasySteamLeaderboard;

public class SteamSettingInterface : MonoBehaviour
{
    public static SteamSettingInterface instance;
    /// <summary>
    /// Stays null until Start reads it with Steam initialized; SetSteamLeaderboard treats null as a
    /// reason to skip uploading.
    /// </summary>
    private static string playerName;
    /// <summary>
    /// The player's fetched leaderboard score, reset to 0 when the fetch fails or finds no entry.
    /// </summary>
    private static int STEAM_playerMaxScore;
    void Awake()
    {
        if (PlayerInterface.IsSTEAMvar())
        {
            DontDestroyOnLoad(gameObject);

        }
        else
        {
            Destroy(gameObject);
        }
        // Destroy is deferred to the end of the frame, so this code still runs after the branch
        // above; only the first instance is stored.
        if (instance != null)
        {
            Destroy(gameObject);
        }
        if (instance == null)
        {
            instance = this;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        if (SteamManager.Initialized)
        {
            playerName = SteamFriends.GetPersonaName();
            Debug.Log(playerName);
        }
    }
    public static string GetSteamName()
    {
        return playerName;
    }

    public static void SetSteamAchievement(string achievement_name)
    {
        SteamUserStats.SetAchievement(achievement_name);
    }

    public static void SetSteamSurvivalMyScore(string leader_name)
    {
        Debug.Log("SetSteamSurvivalMyScore " +leader_name);
        // The callback parses the entry's Score string to an int on success; a missing entry or a
        // failed fetch stores 0.
        RFG_ESL_Singleton<EasySteamLeaderboard.EasySteamLeaderboards>.Instance.GetLeaderboard(leader_name, (ESL_Leaderboard result) =>
        {
            if (result.resultCode == ESL_ResultCode.Success)
            {
                if (result.SteamUserEntry != null)
                {
                    Debug.Log("STEAM true Fetching: " + int.Parse(result.SteamUserEntry.Score));
                    STEAM_playerMaxScore = int.Parse(result.SteamUserEntry.Score);
                }
                else
                {
                    Debug.Log("STEAM null" + "Fetching: " + result.resultCode);
                    STEAM_playerMaxScore = 0;
                }

            }
            else
            {
                Debug.Log("STEAM Failed" + "Fetching: " + result.resultCode);
                STEAM_playerMaxScore = 0;
            }
        }, 1, 100);

    }
    public static void SetSteamSurvivalScoreUpload(Survival_Score_Object score_Object, string leader_name)
    {
        Debug.Log(score_Object.Survival_score_point + "playerMaxScore" + STEAM_playerMaxScore);
        // For example, with 900 stored, a new score of 1200 is uploaded, while 800 re-sends 900.
        // With 0 stored and a score of 0, nothing is sent.
        if (score_Object.Survival_score_point > STEAM_playerMaxScore)
        {
            SetSteamLeaderboard(leader_name, score_Object.Survival_score_point);
        }
        else
        {
            if (STEAM_playerMaxScore > 0)
            {
                Debug.Log("STEAM_playerMaxScore" + STEAM_playerMaxScore);
                SetSteamLeaderboard(leader_name, STEAM_playerMaxScore);
            }
            else
            {
                Debug.Log("else");
            }
        }
    }

    /// <summary>
    /// Uploads a story speed-run time or an ending score; the caller keeps only its best.
    /// </summary>
    public static void SetSteamScoreUpload(int score, string leader_name)
    {
        SetSteamLeaderboard(leader_name, score);
    }

    /// <summary>
    /// Coroutine form: the upload is started, then one frame is yielded; the upload itself
    /// completes later through its callback.
    /// </summary>
    public static IEnumerator SetSteamLeaderboardUseYield(string Leaderboard_name,int score)
    {
        SetSteamLeaderboard(Leaderboard_name, score);
        yield return null;
    }

    static void SetSteamLeaderboard(string Leaderboard_name,int score)
    {
        if (playerName != null)
        {
            // The upload result is only logged; nothing is retried or cached here.
            RFG_ESL_Singleton<EasySteamLeaderboard.EasySteamLeaderboards>.Instance.UploadScoreToLeaderboard(Leaderboard_name, score, (ESL_UploadResult result) =>
            {
                if (result.resultCode == ESL_ResultCode.Success)
                {
                    Debug.Log("STEAM Succesfully Uploaded!");
                }
                else
                {
                    Debug.Log("STEAM Failed" + "Uploading: " + result.resultCode);
                }
            });
        }
    }

}
