using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QuickStart : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
	{
		// A new score object is stored as the default entry when this scene starts.
		NCMBSettingInterface.SetNCMBNowRankDefault(new Survival_Score_Object());
	}

	public IEnumerator SetNCMBScoreObjectToSettingDelay()
	{
		yield return null;
	}

	// Update is called once per frame
	void Update()
	{

	}
}
