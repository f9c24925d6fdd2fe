/*
 * How-to screen; its close button plays the tap sound, hides the current view and shows TopView.
 */
using UnityEngine;


public class HowtoViewController : BaseViewController {
	// Use this for initialization
	void Start () {
	
	}
	



	public void OnCloseButtonHandler()
	{
		SingletonMono<SoundManager>.instance.SEPlay (SoundManager.SE.NORMAL_TAP);

		SingletonMono<ViewManager> .instance.HideView ();
		SingletonMono<ViewManager> .instance.ShowView (ViewIndex.TopView,null);

	}
}
