/*
 * Wraps a full-screen native web view. Awake runs Init, which creates a child view, loads url,
 * shows it, injects a messaging script, and routes page messages to the virtual
 * OnShouldStartLoadWithRequest hook for subclasses to override.
 */
using UnityEngine;

public class UIWebView : MonoBehaviour
{
	private WebViewObject webViewObject;
	public string url;

	public virtual void Awake ()
	{
		Init ();
	}


	public virtual void Init ()
	{
		webViewObject = (new GameObject ("WebViewObject")).AddComponent<WebViewObject> ();
		webViewObject.transform.parent = this.gameObject.transform;
		webViewObject.LoadURL (url);
		webViewObject.SetMargins (0, 0, 0, 0);
		webViewObject.SetVisibility (true);
		// After each page load, the script defines window.Unity.call, which briefly attaches an
		// iframe whose src is 'unity:' plus the message and then removes it.
		webViewObject.EvaluateJS (@"window.addEventListener('load', function() {
    window.Unity = {
       call:function(msg) {
           var iframe = document.createElement('IFRAME');
           iframe.setAttribute('src', 'unity:' + msg);
           document.documentElement.appendChild(iframe);
           iframe.parentNode.removeChild(iframe);
           iframe = null;
       }
    }
}, false);");

		webViewObject.Init ((msg) => {
			Debug.Log ("============= " + msg + "=============");
			// Each received message is logged and then passed to the overridable hook.
			OnShouldStartLoadWithRequest (msg);

		});
			

	}

	public virtual void LoadUrl (string _url)
	{
		// The field is updated first, so url always names the last page requested.
		url = _url;
		webViewObject.LoadURL (url);
	}

	public virtual void SetLayout (int l, int t, int r, int b)
	{
		webViewObject.SetMargins (l, t, r, b);
	}

	public virtual void Show ()
	{
		webViewObject.SetVisibility (true);
	}

	public virtual void Hide ()
	{
		webViewObject.SetVisibility (false);
	}

	public virtual void OnShouldStartLoadWithRequest (string msg)
	{
		// The base hook only logs and ignores the message.
		Debug.Log ("Super WebView : OnShouldStartLoadWithRequest");
		
	}
}
