using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// The player started on a fresh data folder; commands go through the loop the player runs.
/// Every command checks that no script threw.
/// </summary>
public sealed class Session : IDisposable {
	public readonly string Folder = Path.Combine (Path.GetTempPath (), "pingpong-test-" + Guid.NewGuid ().ToString ("N"));
	public readonly StringWriter Log = new StringWriter ();
	public Program Player;

	public Session (params string[] commands) {
		Relaunch ();
		Run (commands);
	}

	/// <summary>Quits and starts the app again on the same saved data.</summary>
	public void Relaunch () {
		Player = new Program (Folder, Log);
		Assert.Empty (EngineHost.errors);
	}

	public string Run (params string[] commands) {
		foreach (var command in commands) {
			Player.Execute (command);
		}
		Assert.Empty (EngineHost.errors);
		return Player.Screen ();
	}

	public static T Find<T> (string name) {
		return GameObject.Find (name).GetComponent<T> ();
	}

	public void Dispose () {
		UnityEngine.Debug.output = Console.Out;
		if (Directory.Exists (Folder)) {
			Directory.Delete (Folder, true);
		}
	}
}
