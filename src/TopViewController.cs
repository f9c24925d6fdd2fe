/*
 * Drives the top menu: Start counts launches and, every fifth launch while REVIEW and
 * REVIEW_REJECT are 0, downloads text for the review view, hiding it when finished. Handlers play
 * a tap sound, then open views, share, or toggle sound.
 */
using UnityEngine;
using System.Collections;

public class TopViewController : BaseViewController {

	public UIButton btnSound;

	public GameObject rankingObject;

	public UILabel rankingLabel;

	IEnumerator Start(){
		// An unset count reads as 0, so the first launch stores 1.
		PlayerPrefs.SetInt(Config.LAUNCH , PlayerPrefs.GetInt(Config.LAUNCH) + 1);
		PlayerPrefs.Save();


		UnityEngine.Debug.Log("ステージクリア数 = " + PPPlayerPrefs.GetScore());

		//起動回数が5で割り切れたらレビューダイアログを出す
		if(PlayerPrefs.GetInt(Config.REVIEW) == 0 && PlayerPrefs.GetInt(Config.LAUNCH) % 5 == 0 && 
		   PlayerPrefs.GetInt(Config.REVIEW_REJECT) == 0){
			
			WWW www = new WWW("http://www.gamestudio.example/apps/pingpongcurve/mode.txt");
			
			// Suspends the coroutine until the download ends; rankingObject is hidden only after
			// that.
			yield return www;
			
			ReviewViewController cont = SingletonMono<ViewManager>.instance.ShowView(ViewIndex.ReviewView) as ReviewViewController;
			cont.Init(www.text);
			
			cont.finishedCallback = () => {
				SingletonMono<ViewManager>.instance.HideView();
			};
			
			
		}
		
		rankingObject.SetActive(false);
		
		yield return null;
	}

	public override void Init ()
	{
	
	}


	public void OnStartButtonHandler(){
		SingletonMono<SoundManager>.instance.SEPlay(SoundManager.SE.NORMAL_TAP);

		SingletonMono<ViewManager>.instance.HideView();
		// The top view is hidden before stage select opens, while the how-to view opens without
		// hiding it.
		SingletonMono<ViewManager>.instance.ShowView(ViewIndex.StageSelectView);
	}

	public void OnHowtoButtonHandler(){
		
		SingletonMono<SoundManager>.instance.SEPlay(SoundManager.SE.NORMAL_TAP);

		SingletonMono<ViewManager>.instance.ShowView(ViewIndex.Howto);
	}


	public void OnShareButtonHandler(){
		SingletonMono<SoundManager>.instance.SEPlay(SoundManager.SE.NORMAL_TAP);

		SNSUtil.TwitterShare();
	}

	public void OnSoundButtonHandler(){

		SingletonMono<SoundManager>.instance.SEPlay(SoundManager.SE.NORMAL_TAP);

		// A flag of 0 means sound is off; this branch turns it on and restarts BGM track 0.
		if(PlayerPrefs.GetInt(Config.KEY_SOUND_FLG) == 0){
			PlayerPrefs.SetInt(Config.KEY_SOUND_FLG,1);
			PlayerPrefs.Save();
			SingletonMono<SoundManager>.instance.BGMPlay(0);
			btnSound.normalSprite = "btn_sound_on";
		}else{
			PlayerPrefs.SetInt(Config.KEY_SOUND_FLG,0);
			SingletonMono<SoundManager>.instance.BGMStop();
			btnSound.normalSprite = "btn_sound_off";
		}


	}
}
