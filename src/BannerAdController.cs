/*
 * Shows a web page as a banner in a native web view placed relative to targetSprite. Only one
 * tagged instance is kept alive, and the page reloads when the app resumes.
 */
using UnityEngine;

public class BannerAdController : SingletonMono<BannerAdController> {
	public const string TAG_NAME = "BannerAdController";

	private string Url;
	public UISprite targetSprite;
	public WebViewObject webViewObject;


	void Start(){
		Url = "http://ads.example/apps/pingpongcurve_android/ad_game.html"; 

		gameObject.tag = TAG_NAME;
		GameObject[] tmpObjs = GameObject.FindGameObjectsWithTag(TAG_NAME);
		// The count includes this object, which was just tagged, so any count other than one means
		// another instance exists and this copy removes itself.
		if (tmpObjs.Length != 1) {
			Destroy (this.gameObject);
			return;
		}
			
		webViewObject = (new GameObject ("WebViewObject")).AddComponent<WebViewObject> ();
		webViewObject.Init ((msg) => {
			Debug.Log (string.Format ("CallFromJS[{0}]", msg));	
		});
		webViewObject.transform.parent = this.gameObject.transform;

		DontLoadDestroyPool.instance.addParent (this.gameObject);

		//ここまでで「全てのシーンでこのバナーインスタンスを表示」というだけ。

		webViewObject.LoadURL (Url);
		Vector3 screenPos = Camera.main.WorldToScreenPoint (targetSprite.transform.position);
		// The top margin is derived from the sprite's screen height: with Screen.height 1920 and a
		// sprite at screen y 300, the top margin is 1920 - 600 = 1320; the other margins are zero.
		webViewObject.SetMargins (0, (int)(Screen.height - screenPos.y*2), 0, 0);
		webViewObject.SetVisibility (true);
	}

	void OnApplicationPause(bool isPause){
		if (isPause) return;//アプリ抜けてから帰ってきたとき。
		if (webViewObject != null) {
			webViewObject.LoadURL (Url);
		}
	}
}
