/*
 * Creates one web view for a result-screen ad, loads the page, and positions it from screen
 * positions of tx and th. It leaves the view hidden at the end of Start. Duplicates tagged the
 * same way destroy themselves, and the page reloads on resume.
 */
using UnityEngine;

public class RectangleAdController : SingletonMono<RectangleAdController> {
	public const string TAG_NAME = "RectAngleAdController";

	private string Url;
	public Transform tx, ty, tw, th;
	public WebViewObject webViewObject;

	void Start(){
		Url = "http://ads.example/apps/pingpongcurve_android/ad_result.html"; 

		gameObject.tag = TAG_NAME;
		GameObject[] tmpObjs = GameObject.FindGameObjectsWithTag(TAG_NAME);
		// The newly tagged object counts itself, so any other total means this copy is a duplicate
		// and is destroyed.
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

		webViewObject.SetMargins((int)Camera.main.WorldToScreenPoint(tx.position).x, Screen.height - (int)Camera.main.WorldToScreenPoint(tx.position).y, 
			(int)Camera.main.WorldToScreenPoint(tx.position).x, (int)Camera.main.WorldToScreenPoint(th.position).y);
		webViewObject.SetVisibility (true);
		// Turning visibility on and then off ends Start with the view loaded but hidden.
		webViewObject.SetVisibility (false);
	}

	void OnApplicationPause(bool isPause){
		if (isPause) return;//アプリ抜けてから帰ってきたとき。
		if (webViewObject != null) {
			webViewObject.LoadURL (Url);
		}
	}
}
