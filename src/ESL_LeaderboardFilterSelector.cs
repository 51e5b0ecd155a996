/*
 * Raises the static onFilterSelected event with this component's configured filter value when
 * OnFilterSelected runs; nothing happens while no listener is subscribed.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A component for selecting leaderboard time filters.
/// </summary>
public class ESL_LeaderboardFilterSelector : MonoBehaviour {

    public ESL_LeaderboardUI.LeaderboardFilter filterType;

    public static event System.Action<ESL_LeaderboardUI.LeaderboardFilter> onFilterSelected;

    public void OnFilterSelected()
    {
        if (onFilterSelected != null)
        {
            onFilterSelected(filterType);
        }

    }
}
