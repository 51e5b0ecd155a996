// Stand-in for Steamworks.NET (SteamFriends, SteamUserStats) and its SteamManager component:
// the persona name comes from a setting, achievements are recorded in memory.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
    public static class SteamFriends
    {
        private static string personaName;

        /// <summary>The name GetPersonaName answers: set it, or else STEAM_PERSONA_NAME, or else "Player".</summary>
        public static string PersonaName
        {
            get
            {
                if (personaName != null)
                {
                    return personaName;
                }
                string env = Environment.GetEnvironmentVariable("STEAM_PERSONA_NAME");
                return string.IsNullOrEmpty(env) ? "Player" : env;
            }
            set { personaName = value; }
        }

        public static string GetPersonaName()
        {
            return PersonaName;
        }
    }

    public static class SteamUserStats
    {
        private static readonly HashSet<string> achieved = new HashSet<string>();

        public static bool SetAchievement(string pchName)
        {
            achieved.Add(pchName);
            return true;
        }

        /// <summary>Reads back whether SetAchievement was called for the name.</summary>
        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = achieved.Contains(pchName);
            return true;
        }

        /// <summary>Forgets every achievement set (for tests and the host).</summary>
        public static bool ResetAllStats(bool bAchievementsToo)
        {
            if (bAchievementsToo)
            {
                achieved.Clear();
            }
            return true;
        }
    }
}

/// <summary>
/// Steam is initialized while a SteamManager component is awake (the Steam edition's first scene
/// holds one); it is kept across scenes.
/// </summary>
public class SteamManager : MonoBehaviour
{
    private static SteamManager instance;

    public static bool Initialized
    {
        get { return instance != null; }
    }

    private void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
