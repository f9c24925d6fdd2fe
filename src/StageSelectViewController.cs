/*
 * Difficulty picker. A locked HARD is ignored without feedback, and a locked SUPER or SUPECIL
 * shows a popup with the unlock hint. Any other choice saves the difficulty and switches to the
 * level list.
 */
using UnityEngine;


public class StageSelectViewController : BaseViewController {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	#region UI Event
	public void OnBAckButtonHandler()
	{
		SingletonMono<SoundManager>.instance.SEPlay (SoundManager.SE.NORMAL_TAP);
		SingletonMono<ViewManager>.instance.HideView ();
		SingletonMono<ViewManager>.instance.ShowView (ViewIndex.TopView,null);
	}


	public void OnSelectButtonHandler(Config.Difficulty type)
	{
		SingletonMono<SoundManager>.instance.SEPlay (SoundManager.SE.NORMAL_TAP);

		string alert = string.Empty;

		// A difficulty counts as unlocked when its first stage (41, 61 or 81) is released; other
		// difficulties are always open.
		if (type == Config.Difficulty.HARD ) {  
			if (PPPlayerPrefs.GetStageRelease (41) == false) {
				return;
			}
		} else if (type == Config.Difficulty.SUPER) {  
			if (PPPlayerPrefs.GetStageRelease (61) == false) {
				alert = "「HARD」を15個クリアすると開放されます。";
			}
		} else if (type == Config.Difficulty.SUPECIL) { 
			if (PPPlayerPrefs.GetStageRelease (81) == false) {
				alert = "「SUPER」を15個クリアすると開放されます。";
			}
		}


		if (alert.Length > 0)
        {
			// The popup is shown without hiding this view.
			PopUpViewController popup = SingletonMono<ViewManager> .instance.ShowView (ViewIndex.PopupView, null) as PopUpViewController;
			popup.label.text = alert;
		} else {
			PlayerPrefs.SetInt (Config.KEY_STAGE_DIFFICULTY, (int)type);

			SingletonMono<ViewManager> .instance.HideView ();
			SingletonMono<ViewManager> .instance.ShowView (ViewIndex.LevelSelectView, null);

		}
	}
	#endregion
}
