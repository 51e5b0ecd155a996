/*
 * Keeps survival-mode high scores in the NCMB data store and holds them in static fields that
 * other code polls. An upload starts a coroutine on the single instance, which searches for the
 * player's row by ID and version. It then overwrites that row with a higher score or creates a new
 * row, and afterwards counts the higher scores to get a rank. The fetch methods fill the top-30,
 * neighbour and own-best lists from asynchronous callbacks by replacing the list each time. Class
 * names take the form "mode_N", which the conversion code splits back into mode and player count.
 */
using NCMB;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

public class NCMBSettingInterface : MonoBehaviour
{

	/// <summary>
	/// Only used to start upload coroutines, so it must exist before SetNCMBScoreObjectDefault is
	/// called.
	/// </summary>
	public static NCMBSettingInterface instance;

	static string NCMB_playerName = "";
	/// <summary>
	/// A 1-based rank; 0 means it is unknown or still being fetched.
	/// </summary>
	public static int NCMB_Setting_now_rank;
	/// <summary>
	/// Set true when an upload writes a row, false when the stored score was equal or higher.
	/// </summary>
	public static bool NCMB_rank_update;
	public static List<NCMB_HighScore> topRankers_list = new List<NCMB_HighScore>();
	public static List<NCMB_HighScore> My_topRank_list = new List<NCMB_HighScore>();
	public static List<NCMB_HighScore> Neighbors_list = new List<NCMB_HighScore>();
	/// <summary>
	/// False while a rank fetch started by SetNCMBfetchMyRankScore is running; set true when a rank
	/// arrives or no row exists.
	/// </summary>
	public static bool IsMy_topRank_currented;

	void Awake()
	{
		// 設定項目があればこれを使用し、なければ新規作成
		if (instance != null)
		{
			// A later copy destroys its own GameObject and keeps the existing instance; the next
			// check then finds instance already set and does not replace it.
			Destroy(gameObject);
		}

		if (instance == null)
		{
			instance = this; // 新規作成時に未登録ならば登録
		}

	}
	public static void ResetMyRank()
	{
		NCMB_Setting_now_rank = 0;
	}
	public static bool IsMyRankUpdate()
	{
		return NCMB_rank_update;
	}
	public static bool IsMyRankCurrented()
	{
		return IsMy_topRank_currented;
	}
	public static int GetMyRank()
	{
		return NCMB_Setting_now_rank;
	}

	#region スコア更新
	public static void SetNCMBScoreObjectDefault(Survival_Score_Object score_object)
	{
		if (!IsInternetReach()) return;
		// An empty or null player name skips the upload entirely.
		if (score_object.Survival_player_name == "" || score_object.Survival_player_name == null) return;
		instance.StartCoroutine(SetNCMBScoreObjectUseYield(score_object));
	}
	/// <summary>
	/// The coroutine only starts the query in its first step; the rest of the work continues in
	/// NCMB callbacks after it has finished.
	/// </summary>
	public static IEnumerator SetNCMBScoreObjectUseYield(Survival_Score_Object score_object)
	{
		SetNCMBScoreObjectToSettingFirst(score_object);
		yield return null;
	}


	static void SetNCMBScoreObjectToSettingFirst(Survival_Score_Object score_object)
	{
		// The version is stamped before the query so the search matches it; each version keeps its
		// own row per player.
		score_object.ver = SaveDataInterface.GetStringUpdateVartion();

		NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>(GetClassName(score_object));
		SetNCMBScoreObjectToSettingSeccond(query, score_object);


	}
	static void SetNCMBScoreObjectToSettingSeccond(NCMBQuery<NCMBObject> query, Survival_Score_Object score_object)
	{
		//プレイヤーIDとバージョンで絞り込みをかける
		query.WhereEqualTo("Survival_name_ID", score_object.Survival_player_ID);
		// Both filters apply together, so at most the one row for this ID and version is expected.
		query.WhereEqualTo("Survival_ver", score_object.ver);
		query.FindAsync((List<NCMBObject> NCMBobjList, NCMBException e) =>
		{
			if (e != null)
			{
				//スコア検索失敗時の処理
				Debug.Log("検索失敗:");
				// When the search fails, no row is written, as the player's row may exist; the
				// upload is reported as failed.
				if (score_object.ver != "") AchievementsInterface.SetMessageIcon(TextInterface.GetTitleBannerTextName("Server_Couldn't_upload"));
				return;
			}
			else if (NCMBobjList.Count != 0)
			{
				//同じ名前のスコアはあるかどうか:1行しかないからforeachで
				foreach (NCMBObject obj in NCMBobjList)
				{
					//int型にキャスト
					int score_point = System.Convert.ToInt32(obj["Survival_score_point"]);
					//現在のスコアが同名の方のスコアを上回っているかどうか
					if (score_object.Survival_score_point > score_point)
					{
						// Only a strictly higher score overwrites, and the existing object is
						// saved in place, so the row keeps its ObjectId.
						Debug.Log("更新:" + obj.ObjectId);
						SetNCMBScoreObjectToSettingThird(score_object, obj);
						NCMB_rank_update = true;
					}
					else
					{
						Debug.Log("更新せず");
						NCMB_rank_update = false;
					}
				}
			}
			else
			{
				//今回ゲームを起動した人と同じユーザーが見つからなかった場合は
				//新しい値にする
				Debug.Log("初登録");
				// A fresh NCMBObject of the score's class becomes a new row when SaveAsync runs.
				SetNCMBScoreObjectToSettingThird(score_object, new NCMBObject(GetClassName(score_object)));
				NCMB_rank_update = true;
			}
			// The rank is refreshed whether or not the row was written; the error branch returns
			// before this point.
			SetNCMBNowRankDefault(score_object);
		});
	}
	/// <summary>
	/// Writes all score fields into the object and saves it; the result is shown only as a message
	/// icon, and only when the version is not empty.
	/// </summary>
	static void SetNCMBScoreObjectToSettingThird(Survival_Score_Object score_object, NCMBObject ScoreClass)
	{
		ScoreClass["Survival_ver"] = score_object.ver;
		ScoreClass["Survival_name_ID"] = score_object.Survival_player_ID;
		ScoreClass["Survival_name"] = score_object.Survival_player_name;
		ScoreClass["Survival_score_time"] = score_object.Survival_score_time;
		ScoreClass["Survival_score_point"] = score_object.Survival_score_point;
		ScoreClass["Survival_score_robot"] = score_object.Survival_score_robot;
		ScoreClass["Survival_clear_stage_list"] = score_object.Survival_clear_stage_list;

		// The dictionary is stored as "key_value" strings, which GetStatusDictionaryToArrayList
		// parses back.
		ScoreClass["Survival_Stutas_Dictionary"] = GetStutasDictionary(score_object.Survival_Stutas_Dictionary);

		ScoreClass.SaveAsync((NCMBException e) =>
		{
			if (e != null)
			{
				//保存に失敗した場合の処理
				if (score_object.ver != "") AchievementsInterface.SetMessageIcon(TextInterface.GetTitleBannerTextName("Server_Couldn't_upload"));
			}
			else
			{
				//保存に成功した場合の処理
				if (score_object.ver != "") AchievementsInterface.SetMessageIcon(TextInterface.GetTitleBannerTextName("Server_upload"));
			}

		});

	}

	#endregion

	#region 今のスコア世界ランキング
	public static void SetNCMBNowRankDefault(Survival_Score_Object score_object)
	{
		SetNCMBNowRankFetch(score_object);

	}
	static void SetNCMBNowRankFetch(Survival_Score_Object score_object)
	{
		// Reset before the asynchronous count so a stale rank isn't read while the count is
		// running.
		NCMB_Setting_now_rank = 0;//ゼロは通過したよ的な判定
		NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>(GetClassName(score_object));
		//点数が高い事が順位の高さに繋がる
		query.WhereGreaterThan("Survival_score_point", score_object.Survival_score_point);

		//クエリに一致する件数を取得
		query.CountAsync((int count, NCMBException e) =>
		{
			if (e != null)
			{
				//件数取得失敗した場合の処理
				Debug.Log(GetClassName(score_object) + "my件数取得失敗 " + 1);
				// For class "MODE_0", IsClassNameUse is false, so neither the rank nor the flag is
				// touched in either branch.
				if (IsClassNameUse(GetClassName(score_object)))
				{
					// If the count fails, the rank stays 0 (unknown); the flag still ends the wait.
					NCMB_Setting_now_rank = 0;
					IsMy_topRank_currented = true; ;
				}

			}
			else
			{
				//件数取得成功した場合の処理
				Debug.Log(GetClassName(score_object) + "my件数取得成功 " + (count + 1));
				if (IsClassNameUse(GetClassName(score_object)))
				{
					// The rank is the number of strictly higher scores plus one, so tied scores
					// share a rank: 4 higher scores give rank 5.
					NCMB_Setting_now_rank = count + 1;
					IsMy_topRank_currented = true; ;
				}
			}
		});
	}
	public static void SetNCMBfetchTopRankersDefault(string class_name)
	{
		// The list is cleared straight away and replaced only on success, so a failed fetch leaves
		// it empty and shows the server message.
		topRankers_list.Clear();
		if (IsInternetReach())
		{
			SetNCMBfetchTopRankers(class_name);
		}
		else
		{
			AchievementsInterface.SetMessageIcon(TextInterface.GetTitleBannerTextName("Server_not_connect"));
		}

	}
	static void SetNCMBfetchTopRankers(string class_name)
	{
		Debug.Log("SetNCMBfetchTopRankers");
		//ゲームスコアのデータストアクラスのScoreNameクラスから情報を取得するためのクエリを作成
		NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>(class_name);

		//ハイスコアの降順で表示
		query.OrderByDescending("Survival_score_point");

		//取得件数を30, 0件目から取得
		query.Limit = 30;

		//クエリにあてはまる検索結果を取得
		query.FindAsync((List<NCMBObject> objList, NCMBException e) =>
		{
			if (e != null)
			{
				//検索失敗時の処理
				AchievementsInterface.SetMessageIcon(TextInterface.GetTitleBannerTextName("Server_not_connect"));
			}
			else
			{
				List<NCMB_HighScore> new_list = new List<NCMB_HighScore>();
				int i = 1;
				//検索成功時の処理
				foreach (NCMBObject obj in objList)
				{
					new_list.Add(new NCMB_HighScore(GetScoreObjectToNCMBObject(obj, class_name, i)));
					i++;
				}
				// The reference is replaced rather than the list being filled in place, so a
				// caller holding the earlier list still sees its old contents.
				topRankers_list = new_list;
			}
		});
	}
	public static List<NCMB_HighScore> GetNCMBfetchRankHighScore()
	{
		return topRankers_list;
	}


	public static void SetNCMBfetchNearRankersDefault(string class_name)
	{
		// Cleared at once; when offline the list stays empty and, unlike the top-rankers fetch, no
		// message is shown.
		Neighbors_list.Clear();
		if (IsInternetReach())
		{
			SetNCMBfetchNearRankers(class_name);
		}

	}
	static void SetNCMBfetchNearRankers(string class_name)
	{
		Debug.Log("SetNCMBfetchNearRankers");
		int max_count = 10;
		// Centres a window of 10 on the player's rank. For rank 23 the skip is 18 and the rows are
		// ranked 19 to 28; a rank below 5, including 0, gives a skip of 0.
		int skipNum = GetMyRank() - (max_count / 2);
		if (skipNum < 0) skipNum = 0;

		//ゲームスコアのデータストアクラスのScoreNameクラスから情報を取得するためのクエリを作成
		NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>(class_name);

		//ハイスコアの降順で表示
		query.OrderByDescending("Survival_score_point");

		query.Skip = skipNum;

		//取得件数を10
		query.Limit = max_count;

		//クエリにあてはまる検索結果を取得
		query.FindAsync((List<NCMBObject> objList, NCMBException e) =>
		{
			if (e != null)
			{
				//検索失敗時の処理
				AchievementsInterface.SetMessageIcon(TextInterface.GetTitleBannerTextName("Server_not_connect"));
			}
			else
			{
				List<NCMB_HighScore> new_list = new List<NCMB_HighScore>();
				int i = 1;
				//検索成功時の処理
				Neighbors_list.Clear();
				foreach (NCMBObject obj in objList)
				{
					// i starts at 1, so the first row after skipping 18 gets rank 19.
					int rank = i + skipNum;
					new_list.Add(new NCMB_HighScore(GetScoreObjectToNCMBObject(obj, class_name, rank)));
					i++;
				}
				Neighbors_list = new_list;
			}
		});
	}
	public static List<NCMB_HighScore> GetNCMBfetchNearHighScore()
	{
		return Neighbors_list;
	}


	public static void SetNCMBfetchMyRankScore(string class_name)
	{
		// The flag becomes true again on success, either directly when there is no row or when the
		// count callback sets the rank; on a search error it stays false.
		IsMy_topRank_currented = false;
		Debug.Log("SetNCMBfetchMyRank " + class_name);
		//ゲームスコアのデータストアクラスのScoreNameクラスから情報を取得するためのクエリを作成
		NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>(class_name);

		//同名で絞り込み
		query.WhereEqualTo("Survival_name_ID", GetNCMBEntryIDName());

		//ハイスコアの降順で表示
		query.OrderByDescending("Survival_score_point");

		//クエリにあてはまる検索結果を取得
		query.FindAsync((List<NCMBObject> objList, NCMBException e) =>
		{
			if (e != null)
			{
				My_topRank_list.Clear();
				Debug.Log(class_name + "SetNCMBfetchMyRank検索失敗");
			}
			else
			{
				Debug.Log(class_name + "SetNCMBfetchMyRank検索成功" + objList.Count);

				List<NCMB_HighScore> new_list = new List<NCMB_HighScore>();
				My_topRank_list.Clear();

				if (objList.Count != 0)
				{
					// Rows are in descending score order, so row 0 is the player's best, and its
					// score drives the rank count.
					SetNCMBNowRankDefault(GetScoreObjectToNCMBObject(objList[0], class_name));
				}
				else
				{
					IsMy_topRank_currented = true;
				}

				//検索成功時の処理
				foreach (NCMBObject obj in objList)
				{
					new_list.Add(new NCMB_HighScore(GetScoreObjectToNCMBObject(obj, class_name)));
				}
				My_topRank_list = new_list;
			}
		});
	}
	/// <summary>
	/// Returns null until a fetch has found at least one row.
	/// </summary>
	public static NCMB_HighScore GetNCMBfetchMyHighScore()
	{
		if (My_topRank_list.Count == 0) return null;
		return My_topRank_list[0];
	}
	#endregion

	#region 便利変換系
	static Survival_Score_Object GetScoreObjectToNCMBObject(NCMBObject NCMBobj, string class_name, int rank = 0)
	{
		Survival_Score_Object score_object = new Survival_Score_Object();
		score_object.ver = System.Convert.ToString(NCMBobj["Survival_ver"]);
		score_object.Survival_player_ID = System.Convert.ToString(NCMBobj["Survival_name_ID"]);
		score_object.Survival_player_name = System.Convert.ToString(NCMBobj["Survival_name"]);
		// For a class name such as "MODE_3", the mode is "MODE" and the player count is 3. This
		// needs a single-digit count after a one-character separator.
		score_object.mode = class_name.Substring(0, class_name.Length - 2);
		score_object.Survival_player = int.Parse(class_name.Substring(class_name.Length - 1, 1));
		// A rank of 0 leaves rankng at its default, as with own-best rows.
		if (rank != 0)
		{
			score_object.rankng = rank;
		}
		score_object.Survival_score_time = System.Convert.ToSingle(NCMBobj["Survival_score_time"]);
		score_object.Survival_score_point = System.Convert.ToInt32(NCMBobj["Survival_score_point"]);
		score_object.Survival_score_robot = System.Convert.ToInt32(NCMBobj["Survival_score_robot"]);

		// The list fields come back as ArrayList and are cast before conversion.
		ArrayList StageList = (ArrayList)NCMBobj["Survival_clear_stage_list"];
		score_object.Survival_clear_stage_list = GetStageListToArrayList(StageList);

		ArrayList StutasList = (ArrayList)NCMBobj["Survival_Stutas_Dictionary"];
		score_object.Survival_Stutas_Dictionary = GetStatusDictionaryToArrayList(StutasList);
		return score_object;
	}
	static List<int> GetStageListToArrayList(ArrayList stage_array)
	{
		List<int> list = new List<int>();
		for (int i = 0; i < stage_array.Count; i++)
		{
			list.Add(System.Int32.Parse(stage_array[i].ToString()));
		}
		return list;
	}
	static Dictionary<string, int> GetStatusDictionaryToArrayList(ArrayList Stutas_array)
	{
		Dictionary<string, int> list = new Dictionary<string, int>();
		for (int i = 0; i < Stutas_array.Count; i++)
		{
			string sentence = Stutas_array[i].ToString();
			// LastIndexOf keeps underscores inside the key, so "Big_Boss_3" yields the key
			// "Big_Boss".
			int split = sentence.LastIndexOf('_');
			string key = sentence.Substring(0, split);
			// The value is everything after the last "_", so an entry "Kill_12" yields key "Kill"
			// and count 12, as GetStutasDictionary wrote it.
			int count = System.Int32.Parse(sentence.Substring(split + 1));
			list.Add(key, count);
		}
		return list;
	}

	static string GetClassNameNow()
	{
		// Builds the class name from the current survival settings rather than from a score
		// object.
		return PlayerInterface.GetSurvivalModeKey() + "_" + PlayerInterface.GetSurvivalPlayerCount();
	}
	public static bool IsClassNameUse(string class_name)
	{
		// "MODE_0" is the only class name that counts as unused.
		if (class_name == "MODE_0") return false;
		return true;
	}
	public static string GetClassName(Survival_Score_Object score_object)
	{
		return score_object.mode + "_" + score_object.Survival_player;
	}
	public static string GetClassName(int boss_count, int player_count)
	{
		return PlayerInterface.GetSurvivalModeKeyFromCount(boss_count) + "_" + player_count;
	}

	static List<string> GetStutasDictionary(Dictionary<string, int> Stutas_Dictionary)
	{
		List<string> string_list = new List<string>();
		foreach (KeyValuePair<string, int> pair in Stutas_Dictionary)
		{
			string_list.Add(pair.Key + "_" + pair.Value);
		}
		return string_list;
	}

	public static string GetNCMBEntryIDName()
	{
		// On Steam the ID is the Steam name with "_steam" appended; every other mode returns an
		// empty string, which the own-rank query then filters on.
		switch (PlayerInterface.GetPlayTrialMode())
		{
			case PlayerInterface.NOW_PLAY_PLATFORM_MODE.STEAM:
				return SteamSettingInterface.GetSteamName() + "_steam";
			case PlayerInterface.NOW_PLAY_PLATFORM_MODE.STANDALONE:
			default:
				return "";
		}
	}
	public static string GetNCMBEntryPlayerName()
	{
		// The same name as the entry ID but without the suffix, used as the display name.
		switch (PlayerInterface.GetPlayTrialMode())
		{
			case PlayerInterface.NOW_PLAY_PLATFORM_MODE.STEAM:
				return SteamSettingInterface.GetSteamName();
			case PlayerInterface.NOW_PLAY_PLATFORM_MODE.STANDALONE:
			default:
				return "";
		}
	}
	#endregion

	static bool IsInternetReach()
	{
		// Only NotReachable counts as offline; both carrier and local network connections pass.
		if (Application.internetReachability == NetworkReachability.NotReachable) return false;
		return true;
	}

}
