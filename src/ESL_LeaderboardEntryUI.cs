using UnityEngine;
using UnityEngine.UI;
using EasySteamLeaderboard;

/// <summary>
/// A script for managing display logic for a single leaderboard enty
/// </summary>
public class ESL_LeaderboardEntryUI : MonoBehaviour {

	//Class references
	public Text RankText;
	public Text PlayerNameText;
	public Text ScoreText;

	public string score_string;
    
	/// <summary>
	/// Sets the leaderboard entry display settings.
	/// </summary>
	public void Initialize(ESL_LeaderboardEntry entry){

		if(entry == null){
			Reset();
			return;
		}

		PlayerNameText.text = entry.PlayerName;
		RankText.text = entry.GlobalRank.ToString();
        // The score arrives as text and is parsed every time it is shown. Non-numeric text makes
        // int.Parse throw.
        score_string = entry.Score;

        SetScoreSurvivalText();
    }

    public void Initialize(string pname,int rank,string score)
    {
        PlayerNameText.text = pname;
        RankText.text = (rank).ToString();
        score_string = score;
        Debug.Log(score);

        SetScoreSurvivalText();
    }

    /// <summary>
    /// Resets the leaderboard entry display settings.
    /// </summary>
    public void Reset(){

		RankText.text = "-";
		PlayerNameText.text = "-";
		ScoreText.text = (0).ToString();
		score_string = (0).ToString();
	}

	/// <summary>
	/// Determines whether the leaderboard entry has default display settings
	/// </summary>
	/// <returns><c>true</c> if is default; otherwise, <c>false</c>.</returns>
	public bool IsDefault(){
		// A reset entry shows "-" as its rank, so a real entry with a zero score is not default.
		if(RankText.text == "-" && ScoreText.text == (0).ToString()){
			return true;
		}
		return false;
	}

    public void SetScoreTimeText()
    {
        TextInterface.SetTimeText(int.Parse(score_string), ScoreText);
    }

    public void SetScorePointText()
    {
        TextInterface.SetPointText(int.Parse(score_string), ScoreText);
    }

    public void SetScoreSurvivalText()
    {
        // N0 adds group separators and no decimals; for example, 1234567 shows as 1,234,567 under
        // an English culture.
        ScoreText.text = int.Parse(score_string).ToString("N0");
    }
    
}
