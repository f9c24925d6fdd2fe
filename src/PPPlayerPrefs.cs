/*
 * Wraps PlayerPrefs for per-stage released and cleared flags, each stored as int 1 under a
 * formatted key. On Awake, an unreleased stage 1 marks a fresh save, so default settings are
 * written and stages 1, 21 and 41 are released.
 */
using UnityEngine;


public class PPPlayerPrefs : MonoBehaviour {

	void Awake () {

		// A missing key reads as 0, so only the first launch enters this block; afterwards stage 1
		// stays released.
		if(!GetStageRelease(1)){
			PlayerPrefs.SetInt(Config.KEY_SOUND_FLG,1);
			
			SetStageRelease(1);
			SetStageRelease(21);
			SetStageRelease(41);

			PlayerPrefs.SetInt(Config.KEY_STAGE_DIFFICULTY, 0);
			PlayerPrefs.SetInt(Config.KEY_STAGE_SELECT, 1);

			PlayerPrefs.SetInt(Config.key_1, 1);
			PlayerPrefs.SetInt(Config.key_2, 1);

			PlayerPrefs.SetFloat(Config.key_3, 0.5f);
			PlayerPrefs.SetFloat(Config.key_4, 0.05f);
			PlayerPrefs.SetFloat(Config.key_5, 1f);
			
			PlayerPrefs.Save();
		}


	}

	public static void SetStageRelease(int stageID){
		PlayerPrefs.SetInt(string.Format(Config.KEY_STAGE_RELEASE,stageID),1);
		PlayerPrefs.Save();
	}

	public static bool GetStageRelease(int stageID){
		return PlayerPrefs.GetInt(string.Format(Config.KEY_STAGE_RELEASE,stageID)) == 1;
	}

	public static void SetStageClear(int stageID){
		PlayerPrefs.SetInt(string.Format(Config.KEY_STAGE_CLEAR,stageID),1);
		PlayerPrefs.Save();
	}

	public static bool GetStageClear(int stageID){
		return PlayerPrefs.GetInt(string.Format(Config.KEY_STAGE_CLEAR,stageID)) == 1;
	}




	public static int GetScore(){
		int score = 0;
		// Checks stage IDs 1 through 100; each cleared one adds 1, so three cleared stages give 3.
		for (int i = 1; i <= 100; i++) {
			if(GetStageClear(i)){
				score++;
			}
		}
		return score;
	}
}
