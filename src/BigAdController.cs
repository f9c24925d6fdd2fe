/*
 * Keeps one web view for a large ad. Start creates the view, loads and positions it, then hides
 * it. Show and Hide toggle the view together with the AdFance and Ad TapScreen children of
 * NGUIRootUI, and Show reloads the page each time. The page also reloads when the app resumes.
 */
using UnityEngine;

public class BigAdController : SingletonMono<BigAdController> {
	public const string TAG_NAME = "BigAdController";

	private string Url;
	public Transform tx, ty, tw, th;
	public WebViewObject webViewObject;

	GameObject tapScreen;
	GameObject AdFance;

	void Start(){
		Url = "http://ads.example/apps/pingpongcurve_android/ad_big.html"; 

		gameObject.tag = TAG_NAME;
		GameObject[] tmpObjs = GameObject.FindGameObjectsWithTag(TAG_NAME);
		// Any count other than one means an instance already exists, so this new copy destroys
		// itself before creating a web view.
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

		webViewObject.LoadURL (Url);
		// Margins come from screen positions: left and right are tx's screen x, top is
		// Screen.height minus tx's screen y, and bottom is th's screen y. For example, tx at
		// screen (100, 1500) on a 1920-high screen gives left 100, top 420 and right 100.
		webViewObject.SetMargins((int)Camera.main.WorldToScreenPoint(tx.position).x, Screen.height - (int)Camera.main.WorldToScreenPoint(tx.position).y, 
			(int)Camera.main.WorldToScreenPoint(tx.position).x, (int)Camera.main.WorldToScreenPoint(th.position).y);
		webViewObject.SetVisibility (true);
		// Start leaves the ad hidden, so Show must be called to display it.
		Hide ();

	}

	public void Show(){
		GameObject NGUIRootObj = GameObject.Find("NGUIRootUI");
		// If the NGUI root is not in the scene, Show returns and the ad stays hidden.
		if (NGUIRootObj == null) {
			return;
		}
		AdFance = NGUIRootObj.transform.FindChild ("AdFance").gameObject;
		tapScreen = NGUIRootObj.transform.FindChild ("Ad TapScreen").gameObject;

		AdFance.SetActive (true);
		tapScreen.SetActive (true);
		webViewObject.SetVisibility (true);
		webViewObject.LoadURL (Url);
	}

	public void Hide(){
		AdFance = GameObject.Find ("NGUIRootUI").transform.FindChild ("AdFance").gameObject;
		tapScreen = GameObject.Find ("NGUIRootUI").transform.FindChild ("Ad TapScreen").gameObject;

		AdFance.SetActive (false);
		tapScreen.SetActive (false);
		webViewObject.SetVisibility (false);
	}

	void OnApplicationPause(bool isPause){
		if (isPause) return;//アプリ抜けてから帰ってきたとき。
		if (webViewObject != null) {
			webViewObject.LoadURL (Url);
		}
	}
}
