/*
 * One level button. Each time it is enabled, it works out the absolute stage number from the saved
 * difficulty and its level, then sets the clear mark, the tutorial mark for stage 1, and the
 * locked or unlocked layout.
 */
using UnityEngine;


public class LevelCellController : MonoBehaviour {

	public UILabel levelLabel;
    public UILabel levelLabel2;
	public GameObject lockObject;
	public GameObject markObject;
	public UIButton button;


	public int level;
	public GameObject clear;

	void OnEnable () {
		Init ();
	}

	public void Init () {
        //ステージ番号
        int stagenum = PlayerPrefs.GetInt(Config.KEY_STAGE_DIFFICULTY) * Config.StageCount + level;
		//クリア判定
		if (clear == null) {
			clear = transform.FindChild ("clear").gameObject; 
		}

		//クリア済？
		clear.SetActive(PPPlayerPrefs.GetStageClear(stagenum));
        
        
		//チュートリアル：1が最初のステージだから
		if (PlayerPrefs.GetInt (Config.KEY_STAGE_DIFFICULTY)*Config.StageCount + level == 1) {
			markObject.SetActive (true);
		} else if (markObject != null) {
			markObject.SetActive (false);
		}

        if (PPPlayerPrefs.GetStageRelease(stagenum)) {
			SetUnLockLayout ();
		} else {
			SetLockLayout ();
		}
	}

	public void SetUnLockLayout()
	{
		button.normalSprite = "btn_level_select_on";
		lockObject.SetActive (false);
		button.GetComponent<Collider> ().enabled = true;
		levelLabel.color = Color.white;
        levelLabel2.color = Color.white;
        // Unlocked cells show the absolute number as two digits, so 5 shows as "05". Locked cells
        // show the level within the difficulty and turn their collider off, so they take no taps.
        levelLabel.text = (PlayerPrefs.GetInt(Config.KEY_STAGE_DIFFICULTY) * Config.StageCount + level).ToString("00");
	}

	public void SetLockLayout()
	{
		button.normalSprite = "btn_level_select_off";
		lockObject.SetActive (true);
		button.GetComponent<Collider> ().enabled = false;
		levelLabel.color = Color.gray;
		levelLabel2.color = Color.gray;
		levelLabel.text = level.ToString ("00");
	}


}
