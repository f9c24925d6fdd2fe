// Stand-in for the Unity engine's social platform: a plain local sign-in and leaderboard service
// kept in memory (no real game service is reached).
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine {

	public static class Social {
		/// <summary>The host may turn sign-in off; Authenticate then answers false.</summary>
		public static bool signInEnabled = true;

		internal static readonly Dictionary<string, long> bestScores = new Dictionary<string, long> ();

		public static LocalUser localUser = new LocalUser ();

		/// <summary>Keeps the best score per board and answers success.</summary>
		public static void ReportScore (long score, string board, Action<bool> callback) {
			long best;
			if (!bestScores.TryGetValue (board, out best) || score > best) {
				bestScores [board] = score;
			}
			callback (true);
		}

		public static ILeaderboard CreateLeaderboard () { return new Leaderboard (); }

		public static void ShowLeaderboardUI () {
			foreach (var pair in bestScores) {
				Debug.Log ("Leaderboard " + pair.Key + ": " + localUser.userName + " " + pair.Value);
			}
		}
	}
}

namespace UnityEngine.SocialPlatforms {

	public interface IScore {
		int rank { get; }
	}

	public interface ILeaderboard {
		string id { get; set; }
		IScore localUserScore { get; }
		void LoadScores (Action<bool> callback);
	}
}

namespace UnityEngine.SocialPlatforms.Impl {

	public class LocalUser {
		public string userName = "Player";

		public void Authenticate (Action<bool> callback) {
			callback (Social.signInEnabled);
		}
	}

	public class Score : IScore {
		public int rank { get; internal set; }
	}

	/// <summary>The local user is the only player on a board: rank 1 once a score is kept, else 0.</summary>
	public class Leaderboard : ILeaderboard {
		readonly Score score = new Score ();

		public string id { get; set; }
		public IScore localUserScore { get { return score; } }

		public void LoadScores (Action<bool> callback) {
			bool kept = Social.bestScores.ContainsKey (id);
			score.rank = kept ? 1 : 0;
			callback (kept);
		}
	}
}

// RankingUtility's using needs this namespace, and an assembly keeps one only if a type is in it.
namespace UnityEngine.SocialPlatforms.GameCenter { internal static class NamespaceMarker { } }
