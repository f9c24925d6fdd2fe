/*
 * Creates a child WebViewObject on Start, logs messages sent from page JavaScript, loads Url and
 * makes it visible.
 */
using UnityEngine;

public class SampleWebView : MonoBehaviour {

	private WebViewObject webViewObject;
	public string Url;

	void Start () {
		webViewObject = (new GameObject("WebViewObject")).AddComponent<WebViewObject>();
		webViewObject.Init((string msg) =>
		{
			Debug.Log(string.Format("CallFromJS[{0}]", msg));
		});
		webViewObject.transform.parent = this.gameObject.transform;

		webViewObject.LoadURL(Url);
		// Bottom margin is a quarter of screen height, e.g. 480 pixels on a 1920-pixel screen.
		webViewObject.SetMargins(5, 5, 5, Screen.height / 4);
		webViewObject.SetVisibility(true);
	}
}
