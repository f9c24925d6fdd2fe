/*
 * Level list for the saved difficulty. Init picks the heading sprite by number (difficulty 0 gives
 * "level_select_difficulty_1"), and selecting a level saves it and loads scene 1.
 */
using UnityEngine;

public class LevelSelectController : BaseViewController {

    public UISprite difficultyLabel;

	void OnEnable () {
		Init ();
	}
    
	public override void Init () {

        difficultyLabel.spriteName = "level_select_difficulty_"+ (PlayerPrefs.GetInt(Config.KEY_STAGE_DIFFICULTY) + 1);
        difficultyLabel.MakePixelPerfect();

	}

	public void OnBackButtonHandler()
	{
		SingletonMono<SoundManager>.instance.SEPlay (SoundManager.SE.NORMAL_TAP);

		SingletonMono<ViewManager> .instance.HideView ();
		SingletonMono<ViewManager> .instance.ShowView (ViewIndex.StageSelectView,null);
	}

	public void OnSelectButtonHandler(int level)
    {
		SingletonMono<SoundManager>.instance.SEPlay (SoundManager.SE.NORMAL_TAP);

		PlayerPrefs.SetInt (Config.KEY_STAGE_SELECT, level);
      
		Application.LoadLevel (1);
	}
}
