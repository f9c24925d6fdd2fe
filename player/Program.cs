using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// The start: does the engine's part for the game's scripts. It builds scene 0, then reads one
/// command a line (click NAME, touch X Y, release, wait S, pause, resume, quit) and prints the
/// screen after each.
/// </summary>
public class Program {
	public const string DataFolderVariable = "PINGPONG_DATA";

	readonly TextWriter output;

	/// <summary>Starts the game afresh on the saved data in dataFolder and runs its first frame.</summary>
	public Program (string dataFolder, TextWriter output) {
		this.output = output;
		UnityEngine.Debug.output = output;
		// Reset clears the scene and prefab tables, so Register must come after it, and
		// LoadScene(0) needs scene 0 registered; the Frame after it runs Start on the new scripts.
		EngineHost.Reset (Path.GetFullPath (dataFolder));
		Scenes.Register ();
		EngineHost.LoadScene (0);
		EngineHost.Frame ();
	}

	public static int Main (string[] args) {
		string folder = Environment.GetEnvironmentVariable (DataFolderVariable);
		if (args.Length == 2 && args [0] == "--data") {
			folder = args [1];
		}
		// An unset or empty variable with no --data pair falls back to the relative folder save;
		// --data counts only when it and the folder are the whole argument list.
		var program = new Program (string.IsNullOrEmpty (folder) ? "save" : folder, Console.Out);
		Console.Write (program.Screen ());
		string line;
		// Stops at end of input or on quit; the screen is printed again after every other line,
		// blank and unknown ones included.
		while ((line = Console.ReadLine ()) != null && program.Execute (line)) {
			Console.Write (program.Screen ());
		}
		return 0;
	}

	/// <summary>Carries out one command; false for quit.</summary>
	public bool Execute (string line) {
		var words = line.Trim ().Split (new[] { ' ' }, 2);
		var rest = words.Length > 1 ? words [1].Trim () : "";
		switch (words [0]) {
		case "quit":
			return false;
		case "click":
			Click (rest);
			break;
		case "touch":
			var xy = rest.Split (' ');
			// The touch stays in Input.touches for every later frame until release replaces it
			// with an empty array.
			Input.touches = new[] { new Touch { position = new Vector2 (Number (xy [0]), Number (xy [1])) } };
			break;
		case "release":
			Input.touches = new Touch [0];
			break;
		case "wait":
			// wait advances its own frames, so it returns before the single extra frame the other
			// commands get.
			Wait (Number (rest));
			return true;
		case "pause":
			EngineHost.Pause (true);
			break;
		case "resume":
			EngineHost.Pause (false);
			break;
		case "":
			return true;
		default:
			output.WriteLine ("unknown command: " + line + " (click NAME, touch X Y, release, wait S, pause, resume, quit)");
			return true;
		}
		EngineHost.Frame ();
		return true;
	}

	/// <summary>Runs the frames of that many seconds.</summary>
	public void Wait (float seconds) {
		// Rounded to whole frames at 60 per second: 0.5 s runs 30 frames, 1.25 s runs 75, zero or
		// negative runs none.
		for (int i = (int)Math.Round (seconds * EngineHost.FrameRate); i > 0; i--) {
			EngineHost.Frame ();
		}
	}

	void Click (string name) {
		// Searched in creation order; the first object with this name and a tappable button wins,
		// so an inactive or disabled one of the same name is passed over.
		foreach (var go in EngineHost.Objects) {
			var button = go.GetComponent<UIButton> ();
			if (go.name == name && button != null && button.isTappable) {
				foreach (var handler in button.onClick) {
					// Through EngineHost.Run an exception is logged to errors and the remaining
					// handlers still run.
					EngineHost.Run (() => { handler (); return true; });
				}
				return;
			}
		}
		output.WriteLine ("no active button " + name);
	}

	static float Number (string text) {
		return float.Parse (text, CultureInfo.InvariantCulture);
	}

	/// <summary>Each active object that shows something, and the BGM playing.</summary>
	public string Screen () {
		// After the first frame t is 1/60 s, printed as 0.02.
		var screen = new StringBuilder ("--- t=" + Time.time.ToString ("F2", CultureInfo.InvariantCulture) + "\n");
		foreach (var go in EngineHost.Objects) {
			if (!go.activeInHierarchy) {
				continue;
			}
			var shown = Shown (go);
			if (shown != null) {
				var parent = go.transform.parent;
				// Only the direct parent's name is prefixed, e.g. Level 03/Label.
				screen.Append (parent == null ? go.name : parent.name + "/" + go.name).Append (": ").Append (shown).Append ('\n');
			}
		}
		var sound = SingletonMono<SoundManager>.IsInstanceValid () ? SoundManager.instance.bgmPlay : null;
		screen.Append ("BGM: ").Append (sound != null && sound.isPlaying ? sound.clip.name : "-").Append ('\n');
		return screen.ToString ();
	}

	static string Shown (GameObject go) {
		var label = go.GetComponent<UILabel> ();
		var button = go.GetComponent<UIButton> ();
		var sprite = go.GetComponent<UISprite> ();
		var slider = go.GetComponent<UISlider> ();
		var web = go.GetComponent<WebViewObject> ();
		var body = go.GetComponent<Rigidbody> ();
		var body2D = go.GetComponent<Rigidbody2D> ();
		// Checked in this order, so a Rigidbody makes the object a ball whatever widgets it also
		// has; objects with none of these give null and are left off the screen.
		if (body != null) {
			return "ball at " + body.transform.position;
		} else if (body2D != null) {
			return "effect at " + body2D.transform.position;
		} else if (label != null) {
			return "label \"" + label.text + "\"";
		} else if (button != null) {
			return "button " + button.normalSprite + (button.isTappable ? "" : " (disabled)");
		} else if (sprite != null) {
			return "sprite " + sprite.spriteName;
		} else if (slider != null) {
			return "slider " + slider.value.ToString ("F2", CultureInfo.InvariantCulture);
		} else if (web != null) {
			return "web view " + web.url + (web.visibility ? " (visible)" : " (hidden)");
		}
		return null;
	}
}
