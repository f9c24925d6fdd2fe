/*
 * A difficulty button. Each time it is enabled, it checks whether the first stage of its
 * difficulty is released, then switches the sprite, the lock icon and the label color to match.
 */
using UnityEngine;

public class GameStageCellView : MonoBehaviour {
	
	public UILabel levelLabel;
	public GameObject lockObject;
	public UIButton button;
	public Config.Difficulty difficulty;


	void OnEnable () {
		Init ();
	}

	public void Init () {
       
		if ( PPPlayerPrefs.GetStageRelease ((int)difficulty * Config.StageCount + 1)) {
			SetUnLockLayout ();
		} else {
			SetLockLayout ();
		}
	
	}

	public void SetUnLockLayout()
	{
		button.normalSprite = "btn_stage_select_on";
		lockObject.SetActive (false);
		levelLabel.color = Color.white;
	}

	public void SetLockLayout()
	{
		button.normalSprite = "btn_stage_select_off";
		lockObject.SetActive (true);
		levelLabel.color = Color.gray;
	}


}
