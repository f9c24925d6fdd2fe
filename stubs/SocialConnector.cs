// Stand-in for the share plug-in: prints what would be shared.
using UnityEngine;

public static class SocialConnector {
	public static void Share (string text) {
		Debug.Log ("Share: " + text);
	}
}
