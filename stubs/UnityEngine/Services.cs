// Stand-in for the Unity engine's services: Application, Resources, TextAsset, PlayerPrefs (kept in
// a file), Input, WWW, AudioClip and AudioSource.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;

namespace UnityEngine {

	public static class Application {
		public static int targetFrameRate;
		public static string persistentDataPath;

		/// <summary>The player's folder.</summary>
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd ('/', '\\'); } }

		/// <summary>Loads the scene at the end of the frame.</summary>
		public static void LoadLevel (int index) { EngineHost.RequestLoad (index); }

		public static void OpenURL (string url) { Debug.Log ("OpenURL: " + url); }
	}

	public class TextAsset : Object {
		public string text { get; internal set; }
	}

	public static class Resources {
		/// <summary>A prefab the host registered, else a file under the output's Resources/ (any
		/// extension) as a TextAsset.</summary>
		public static Object Load (string path) {
			var prefab = EngineHost.Prefab (path);
			if (prefab != null) {
				return prefab;
			}
			var dir = Path.Combine (Application.dataPath, "Resources", Path.GetDirectoryName (path));
			var name = Path.GetFileName (path);
			if (!Directory.Exists (dir)) {
				return null;
			}
			foreach (var file in Directory.GetFiles (dir, name + ".*")) {
				return new TextAsset { name = name, text = File.ReadAllText (file) };
			}
			return null;
		}

		public static T Load<T> (string path) where T : Object { return Load (path) as T; }
	}

	/// <summary>Kept in memory, read from persistentDataPath at start and written there by Save.</summary>
	public static class PlayerPrefs {
		const string FileName = "playerprefs.txt";
		static readonly Dictionary<string, object> values = new Dictionary<string, object> ();

		internal static void Load () {
			values.Clear ();
			var file = Path.Combine (Application.persistentDataPath, FileName);
			if (!File.Exists (file)) {
				return;
			}
			foreach (var line in File.ReadAllLines (file)) {
				var parts = line.Split (' ');
				if (parts [0] == "int") {
					values [parts [1]] = int.Parse (parts [2], CultureInfo.InvariantCulture);
				} else {
					values [parts [1]] = float.Parse (parts [2], CultureInfo.InvariantCulture);
				}
			}
		}

		/// <summary>An unset key, or one that holds a float, reads 0.</summary>
		public static int GetInt (string key) {
			object value;
			return values.TryGetValue (key, out value) && value is int ? (int)value : 0;
		}

		public static void SetInt (string key, int value) { values [key] = value; }

		public static void SetFloat (string key, float value) { values [key] = value; }

		public static void Save () {
			Directory.CreateDirectory (Application.persistentDataPath);
			var lines = new List<string> ();
			foreach (var pair in values) {
				lines.Add (string.Format (CultureInfo.InvariantCulture, "{0} {1} {2}", pair.Value is int ? "int" : "float", pair.Key, pair.Value));
			}
			File.WriteAllLines (Path.Combine (Application.persistentDataPath, FileName), lines);
		}
	}

	public static class Input {
		/// <summary>The touches the host holds.</summary>
		public static Touch[] touches = new Touch [0];

		/// <summary>Axis values the host sets; an axis nobody set reads 0.</summary>
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float> ();

		public static float GetAxisRaw (string axisName) {
			float value;
			axes.TryGetValue (axisName, out value);
			return value;
		}
	}

	/// <summary>Fetches at once: http(s) with a short timeout, file:// and jar:file://DIR!/PATH.
	/// A failure leaves text "" and no bytes.</summary>
	public class WWW {
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds (3) };

		public byte[] bytes = new byte [0];

		public WWW (string url) {
			try {
				if (url.StartsWith ("jar:file://")) {
					var parts = url.Substring ("jar:file://".Length).Split ('!');
					bytes = File.ReadAllBytes (parts [0] + parts [1]);
				} else if (url.StartsWith ("file://")) {
					bytes = File.ReadAllBytes (url.Substring ("file://".Length));
				} else {
					bytes = client.GetByteArrayAsync (url).GetAwaiter ().GetResult ();
				}
			} catch (Exception e) {
				Debug.Log ("WWW " + url + ": " + e.Message);
			}
		}

		public string text { get { return System.Text.Encoding.UTF8.GetString (bytes); } }
		public bool isDone { get { return true; } }
	}

	/// <summary>A blank placeholder clip that only has a name.</summary>
	public class AudioClip : Object {
		public AudioClip (string name) { this.name = name; }
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }

		public void Play () { isPlaying = clip != null; }
		public void Stop () { isPlaying = false; }
	}
}
