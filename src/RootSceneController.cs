/*
 * Starts BGM track 0 and shows the top view; the debug handler loads scene 2.
 */
using UnityEngine;

public class RootSceneController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		SingletonMono<SoundManager>.instance.BGMPlay(0);
		SingletonMono<ViewManager>.instance.ShowView(ViewIndex.TopView);
	}

	public void OnDebugButtonHandler(){
		Application.LoadLevel(2);
	}
}
