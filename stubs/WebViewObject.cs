// Stand-in for the web-view plug-in: no page is shown; it keeps what was asked of it so the host
// can print it, and hands messages from the page to the Init callback.
using System;
using System.Collections.Generic;
using UnityEngine;

public class WebViewObject : MonoBehaviour {
	Action<string> callback;

	public string url { get; private set; }
	public int[] margins { get; private set; }
	public bool visibility { get; private set; }
	public readonly List<string> scripts = new List<string> ();

	public void Init (Action<string> cb) { callback = cb; }

	public void LoadURL (string url) { this.url = url; }

	public void SetMargins (int left, int top, int right, int bottom) { margins = new[] { left, top, right, bottom }; }

	public void SetVisibility (bool v) { visibility = v; }

	public void EvaluateJS (string js) { scripts.Add (js); }

	/// <summary>A message from the page, as the host hands it in.</summary>
	public void CallFromJS (string message) {
		if (callback != null) {
			callback (message);
		}
	}
}
