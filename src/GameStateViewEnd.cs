/*
 * Ends a match. Init shows the win or lose panel. On a win it also records the clear, releases
 * further stages and starts a five-second wait, during which the next button is locked behind a
 * wall while a slider fills. GameUpdate advances that wait. The next button advances the saved
 * stage only after a win, hides the ads and sets the game state back to Init.
 */
using UnityEngine;

public class GameStateViewEnd : MonoBehaviour, IGameStateView {
	[SerializeField]
	GameObject WinGameObject;
	[SerializeField]
	GameObject LoseGameObject;
	[SerializeField]
	GameObject waitWall;
	[SerializeField]
	UISlider slider;
	[SerializeField]
	GameObject aiStudyGameObject;

	public UIButton nextButton;
	public GameObject revireView;
	public GameObject rankingObject;
	public UILabel rankingLabel;

	// true=勝ち、false=負け
	bool victoryOrDefeat;

	/// <summary>
	/// Length of the post-win wait in seconds. The slider shows elapsed time over waitTime, so 2.5
	/// s in gives 0.5, and AI_STUDY plays whenever more than seWaitTime has passed since the last
	/// one.
	/// </summary>
	const float waitTime = 5;
	const float seWaitTime = 1;

	float startTime;
	float seTime;

	bool waitFlag;

	public void Init(object param)
	{
		WinGameObject.SetActive (false);
		LoseGameObject.SetActive (false);

        //広告を表示
        SingletonMono<RectangleAdController>.instance.webViewObject.SetVisibility(true);


		slider.value = 0;
		startTime = Time.time;
		seTime = Time.time;
		aiStudyGameObject.SetActive (false);

		// With a null param, both panels stay hidden and victoryOrDefeat and waitFlag keep their
		// previous values.
		if (param != null)
		{
			victoryOrDefeat = (bool) param;

			if (victoryOrDefeat) {
				int stage = PlayerPrefs.GetInt (Config.KEY_STAGE_SELECT);
				int dif = PlayerPrefs.GetInt (Config.KEY_STAGE_DIFFICULTY);
				// Absolute stage number: difficulty 1, stage 3 gives StageCount + 3.
				int num = dif * Config.StageCount + stage;

				PPPlayerPrefs.SetStageClear (num);
                NextlevelPurge();

				SingletonMono<SoundManager>.instance.SEPlay (SoundManager.SE.CLEAR);

				WinGameObject.SetActive (true);
				LoseGameObject.SetActive (false);

				nextButton.normalSprite = "btn_next";

				aiStudyGameObject.SetActive (true);

				TweenAlpha ta = aiStudyGameObject.GetComponent<TweenAlpha> ();
				ta.Play (true);

				waitFlag = true;
			} else {
				SingletonMono<SoundManager>.instance.SEPlay (SoundManager.SE.MISS);
				WinGameObject.SetActive (false);
				LoseGameObject.SetActive (true);
                nextButton.normalSprite = "retry_BTN";

				waitFlag = false;
			}

		}

		rankingObject.SetActive (false);

		Refresh ();
	}

	private void Refresh()
	{
		nextButton.enabled = !waitFlag;

		if (waitFlag) {
			nextButton.SetState (UIButtonColor.State.Disabled, false);
			waitWall.SetActive (true);
		} else {
			nextButton.SetState (UIButtonColor.State.Normal, false);
			waitWall.SetActive (false);
		}
	}

	public void GameUpdate()
	{
		if (waitFlag)
		{
			float span = Time.time - startTime;
			if (span < waitTime)
			{
				slider.value = span / waitTime;

				span = Time.time - seTime;
				if (span > seWaitTime) {
					seTime = Time.time;
					SingletonMono<SoundManager>.instance.SEPlay (SoundManager.SE.AI_STUDY);
				}
			}
			else
			{
				// After waitTime the wait ends once: the effect is hidden and Refresh unlocks the
				// button.
				waitFlag = false;
				aiStudyGameObject.SetActive (false);

				Refresh ();
			}
		}
	}



	public void NextlevelPurge()
	{
		//ステージ＆難易度判定
		int stage = PlayerPrefs.GetInt (Config.KEY_STAGE_SELECT);
		int difficulty = PlayerPrefs.GetInt (Config.KEY_STAGE_DIFFICULTY);
        int num = difficulty * Config.StageCount + stage;

        Debug.Log("NextlevelPurge : " + num);

		if (stage >= Config.StageCount && difficulty >= 3)
        {
			Debug.Log ("すべて解放済み");
		}
        else
        {
			//難易度UI解放処理
			//★HARD--------------------------
            int kaihotyuu = 0;
			// If 15 or more stages from 41 up are released, stage 61 is released; the block from
			// 61 up releases 81 the same way. The count runs before num + 1 is released, so a
			// stage released by this win only counts at the next one.
			for (int i = 41; i < 41 + Config.StageCount; i++) {
				
				if (  PPPlayerPrefs.GetStageRelease (i)) {
					kaihotyuu++;
				}
			}

			if (kaihotyuu >= 15) {
				PPPlayerPrefs.SetStageRelease (61);
			}
			//★SUPER--------------------------
            kaihotyuu = 0;
			for (int i = 61; i < 61 + Config.StageCount; i++) {
				
				if (  PPPlayerPrefs.GetStageRelease (i)) {
					kaihotyuu++;
				}
			}

			if (kaihotyuu >= 15) {
				PPPlayerPrefs.SetStageRelease (81);
			}
	



			// Releases the stage after the one just won. After a difficulty's last stage, this is
			// the next difficulty's first stage, which is the one GameStageCellView checks.
			PPPlayerPrefs.SetStageRelease (num + 1);
			PlayerPrefs.Save ();
            Debug.Log ((num+1) + "を解放");

		}
	}

    public void OnNextButtonHandler()
    {
        SingletonMono<SoundManager>.instance.SEPlay(SoundManager.SE.NORMAL_TAP);


        // Debug mode only destroys the persistent pool, with no progress, ad or state change.
        if (SingletonMono<GameSceneController>.instance.isDebugMode) {
			Destroy (SingletonMono<DontLoadDestroyPool>.instance.gameObject);
            return;
        }

		if (victoryOrDefeat) {

            int stage = PlayerPrefs.GetInt(Config.KEY_STAGE_SELECT);
            int difficulty = PlayerPrefs.GetInt(Config.KEY_STAGE_DIFFICULTY) ;
			int num = difficulty * Config.StageCount  + stage;


			// Below StageCount the stage advances. At the last stage, while difficulty is below 3,
			// the difficulty rises and the stage resets to 1; otherwise nothing changes. After a
			// loss this block is skipped, so the saved stage stays the same for a retry.
			if (stage >= Config.StageCount && difficulty >= 3) {        
				
			} else if (stage >= Config.StageCount && difficulty < 3) {     
				
				difficulty++;      
				stage = 1;
			} else if (stage < Config.StageCount) {
				
				stage++;
			}


			PlayerPrefs.SetInt (Config.KEY_STAGE_DIFFICULTY, difficulty);
			PlayerPrefs.SetInt (Config.KEY_STAGE_SELECT, stage);
			PlayerPrefs.Save ();

		}


        //広告を非表示
        SingletonMono<RectangleAdController>.instance.webViewObject.SetVisibility(false);
        SingletonMono<BigAdController>.instance.Hide();



        SingletonMono<GameSceneController>.instance.SetGameState(GameSceneController.GameState.Init);
    }

    public void OnShareButtonHandler()
    {
        SingletonMono<SoundManager>.instance.SEPlay(SoundManager.SE.NORMAL_TAP);
        SNSUtil.TwitterShare();
    }
}
