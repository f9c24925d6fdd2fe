/*
 * Plays the game end to end through Session commands, then checks the printed screen, the log and
 * live objects. The commands click named buttons, touch and release at screen points, wait a
 * number of seconds, and pause and resume. Open releases a level and walks from the title to it,
 * while Any and Balls find objects by name or by the Ball tag.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests {
	/// <summary>A rally the player wins on NOMAL 01: return the first ball, then bend it.</summary>
	static readonly string[] WinRally = { "click Ready Start", "touch 221 540", "wait 4.3", "touch 600 540", "wait 1.5", "release" };

	/// <summary>Opens a level from the title, releasing it first.</summary>
	static Session Open (Config.Difficulty difficulty, int stage) {
		var s = new Session ();
		// Stage ids run in blocks of Config.StageCount per difficulty, so NOMAL level 4 is id 24
		// below. The block's first level is released along with the one asked for.
		PPPlayerPrefs.SetStageRelease ((int)difficulty * Config.StageCount + 1);
		PPPlayerPrefs.SetStageRelease ((int)difficulty * Config.StageCount + stage);
		// Level buttons have two-digit names, so level 4 is clicked as Level 04.
		s.Run ("click Start", "click Stage " + difficulty, "click Level " + stage.ToString ("00"), "wait 0.1");
		return s;
	}

	static T Any<T> (string name) {
		// Returns the first object with that name in the host's list; First throws if there is
		// none.
		return EngineHost.Objects.First (o => o.name == name).GetComponent<T> ();
	}

	static GameObject[] Balls () {
		return GameObject.FindGameObjectsWithTag ("Ball");
	}

	[Fact]
	public void InitShowsTheLevelLoadsItsStageAndShowsHowtoOnTheFirstLevels () {
		// EASY 1 opens on Howto, and Ready Start shows only once Howto is closed; NOMAL 4 skips
		// Howto.
		using (var s = Open (Config.Difficulty.EASY, 1)) {
			var screen = s.Player.Screen ();
			Assert.Contains ("Init/Difficulty: label \"EASY\"", screen);
			Assert.Contains ("Init/Level: label \"1\"", screen);
			Assert.Contains ("NGUIRootUI/Enemy Point: label \"0\"", screen);
			Assert.Contains ("BGM: bgm_main", screen);
			Assert.Equal (1, GameSceneController.instance.stageData.id);
			Assert.Contains ("Ready/Ready Start", s.Run ("click Howto Close"));
		}
		using (var s = Open (Config.Difficulty.NOMAL, 4)) {
			Assert.Contains ("Ready/Ready Start", s.Player.Screen ());
			Assert.DoesNotContain ("Howto", s.Player.Screen ());
			Assert.Equal (24, GameSceneController.instance.stageData.id);
		}
	}

	[Fact]
	public void ReadyLaysOutBallCountBallsAndStartLaunchesThemASecondApart () {
		using (var s = Open (Config.Difficulty.SUPECIL, 5)) {
			// SUPECIL 5 lays out three balls 1.5 apart. After Start they launch one second apart,
			// each passing z -20 in turn, and judging puts them back on their starting x.
			Assert.Equal (new[] { -1.5f, 0, 1.5f }, Balls ().Select (b => b.transform.position.x));
			s.Run ("click Ready Start", "wait 0.5");
			Assert.Equal (GameSceneController.GameState.Play, GameSceneController.instance.nowGameState);
			Assert.Equal (new[] { true, false, false }, Balls ().Select (b => b.transform.position.z > -20));
			s.Run ("wait 1");
			Assert.Equal (new[] { true, true, false }, Balls ().Select (b => b.transform.position.z > -20));
			s.Run ("wait 1");
			Assert.All (Balls (), b => Assert.True (b.transform.position.z > -20));
			s.Run ("wait 10", "click Judge Window");
			Assert.Equal (new[] { -1.5f, 0, 1.5f }, Balls ().Select (b => b.transform.position.x));
		}
	}

	[Fact]
	public void PlayReturnsCurvesCleanHitsAndScoresAGoal () {
		using (var s = Open (Config.Difficulty.NOMAL, 1)) {
			var game = GameSceneController.instance;
			// The touch at x 221 moves the player to about x -1.5. When the enemy returns the
			// ball, at least one of its speed and reflexes has changed, so they were drawn again.
			s.Run ("click Ready Start", "touch 221 540", "wait 1");
			Assert.InRange (GameObject.Find ("Player").transform.position.x, -1.51f, -1.49f);
			float speed = game.stageData.enemy_speed, reflexes = game.stageData.enemy_reflexes;
			s.Run ("wait 1.2");
			Assert.True (Balls () [0].GetComponent<Rigidbody> ().velocity.z < 0);
			Assert.False (speed == game.stageData.enemy_speed && reflexes == game.stageData.enemy_reflexes);
			// Ending the second touch at 600 gives a clean hit with the curve label and sound. Two
			// seconds later the player has the point, with star 1 of 2 on.
			s.Run ("wait 2.1", "touch 600 540", "wait 0.1");
			Assert.Contains ("== CleenHit!! ==", s.Log.ToString ());
			Assert.NotNull (GameObject.Find ("HitEffect"));
			Assert.Contains ("NGUIRootUI/Curve: label \"Curve！\"", s.Run ("wait 0.05"));
			Assert.Equal ("se_curve", SoundManager.instance.sePlay.clip.name);
			var screen = s.Run ("wait 2");
			Assert.Null (GameObject.Find ("HitEffect"));
			Assert.Contains ("NGUIRootUI/Player Point: label \"1\"", screen);
			Assert.Contains ("Judge/Star 1: sprite star_on", screen);
			Assert.Contains ("Judge/Star 2: sprite star_off", screen);
			Assert.Contains ("Judge/Point Player", screen);
		}
	}

	[Fact]
	public void TheEnemyReturnsACleanHitTowardThePlayerAtTheMinSpeed () {
		using (var s = Open (Config.Difficulty.NOMAL, 1)) {
			s.Run ("click Ready Start", "touch 221 540", "wait 5.1");
			var ball = Balls () [0].GetComponent<Rigidbody> ();
			// Steps about one 60 Hz frame at a time, up to 60 frames, while the ball still moves
			// away faster than 24. The enemy's return must then have a z velocity of -24 to three
			// decimals.
			for (int frame = 0; frame < 60 && ball.velocity.z > 24; frame++) {
				s.Run ("wait 0.0167");
			}
			Assert.Equal (-24f, ball.velocity.z, 3);
		}
	}

	[Fact]
	public void StageDataDrawsEnemySpeedAndReflexesOnceUntilRedrawn () {
		using (new Session ()) {
			var stage = new StageData { enemy_speed_min = 1.5f, enemy_speed_max = 1.502f, enemy_reflexes_min = 0.2f, enemy_reflexes_max = 0.201f };
			// Reflexes land on exactly 0.2 from a range only 0.001 wide. The drawn values stay
			// when the bounds change, until RandomDataUpdate draws 3 for both.
			float speed = stage.enemy_speed;
			Assert.InRange (speed, 1.5f, 1.5015f);
			Assert.Equal (0.2f, stage.enemy_reflexes);
			stage.enemy_speed_min = stage.enemy_reflexes_min = 3;
			stage.enemy_speed_max = stage.enemy_reflexes_max = 3.001f;
			Assert.Equal (speed, stage.enemy_speed);
			stage.RandomDataUpdate ();
			Assert.Equal (3, stage.enemy_speed);
			Assert.Equal (3, stage.enemy_reflexes);
		}
	}

	[Fact]
	public void CurveThresholdsGoByHowFarTheRacketMoved () {
		// Measured from the return touch at x 221, a swipe of 79 pixels gives no curve label, 379
		// gives Curve！ and 479 gives Super Curve！.
		foreach (var move in new[] { "300 540/", "600 540/Curve！", "700 540/Super Curve！" }) {
			using (var s = Open (Config.Difficulty.NOMAL, 1)) {
				var parts = move.Split ('/');
				s.Run ("click Ready Start", "touch 221 540", "wait 4.3", "touch " + parts [0], "wait 0.15");
				Assert.Equal (parts [1], GameObject.Find ("Curve") == null ? "" : Session.Find<UILabel> ("Curve").text);
			}
		}
	}

	[Fact]
	public void SpeedLimitsHoldForEachTurn () {
		using (var s = Open (Config.Difficulty.NOMAL, 1)) {
			var ball = Balls () [0].GetComponent<Rigidbody> ();
			s.Run ("click Ready Start", "wait 2.5");
			// A wild velocity toward the player is clamped to x 13.6 (40.8 / 3), y -8 and z -24.
			// After the player's return, the clamp gives x -8, y 13.6 and a z of 24, though -5 was
			// set.
			ball.velocity = new Vector3 (100, -100, -100);
			s.Run ("wait 0.05");
			Assert.Equal (new Vector3 (40.8f / 3, -8, -24), ball.velocity);
			ball.velocity = new Vector3 (0, 0, -24);
			s.Run ("touch 221 540", "wait 2");
			ball.velocity = new Vector3 (-100, 100, -5);
			s.Run ("wait 0.05");
			Assert.Equal (new Vector3 (-8, 40.8f / 3, 24), ball.velocity);
		}
	}

	[Fact]
	public void EnemyChasesABallInReachElseGoesHome () {
		using (var s = Open (Config.Difficulty.NOMAL, 1)) {
			var enemy = GameObject.Find ("Enemy").transform;
			// Away from the ball, the enemy heads from (3, 13) toward (0, 10) but does not reach
			// it in 0.3 s. With a ball in reach at (3, 12), it moves toward the ball while its z
			// stays 30.
			enemy.position = new Vector3 (3, 13, 30);
			s.Run ("click Ready Start", "wait 0.3");
			Assert.InRange (enemy.position.x, 0.01f, 2.9f);
			Assert.InRange (enemy.position.y, 10.01f, 12.9f);
			enemy.position = new Vector3 (0, 10, 30);
			Balls () [0].transform.position = new Vector3 (3, 12, 24);
			s.Run ("wait 0.1");
			Assert.True (enemy.position.x > 0.1f && enemy.position.y > 10.05f);
			Assert.Equal (30, enemy.position.z);
		}
	}

	[Fact]
	public void JudgeGivesPointsAndEveryThirdCountShowsTheBigAdASecondLater () {
		using (var s = Open (Config.Difficulty.NOMAL, 1)) {
			// The judge count starts at 1, and the enemy's point makes it 2 with no ad. The
			// player's point makes it 3, and the big ad appears only a second after that judge.
			// The enemy's second point ends the match as a loss and leaves the count at 3.
			PlayerPrefs.SetInt ("BigBannerJudgeCount", 1);
			var screen = s.Run ("click Ready Start", "wait 6");
			Assert.Contains ("NGUIRootUI/Enemy Point: label \"1\"", screen);
			Assert.Contains ("Judge/Point Enemy", screen);
			Assert.DoesNotContain ("AdFance", screen);
			Assert.Equal (2, PlayerPrefs.GetInt ("BigBannerJudgeCount"));
			s.Run ("click Judge Window");
			screen = s.Run (WinRally);
			Assert.Contains ("Judge/Point Player", screen);
			Assert.DoesNotContain ("AdFance", screen);
			screen = s.Run ("wait 1");
			Assert.Contains ("AdFance", screen);
			Assert.Contains ("Ad TapScreen", screen);
			Assert.Contains ("ad_big.html (visible)", screen);
			Assert.Equal (3, PlayerPrefs.GetInt ("BigBannerJudgeCount"));
			Assert.Contains ("Ready/Ready Start", s.Run ("click Judge Window"));
			s.Run ("click Ready Start", "wait 6");
			Assert.Equal (3, PlayerPrefs.GetInt ("BigBannerJudgeCount"));
			Assert.Contains ("End/Lose", s.Run ("click Judge Window"));
		}
	}

	[Fact]
	public void AWinRecordsTheClearWaitsForTheStudyAndNextGoesOn () {
		using (var s = Open (Config.Difficulty.NOMAL, 1)) {
			s.Run (WinRally);
			s.Run ("click Judge Window");
			s.Run (WinRally);
			var screen = s.Run ("click Judge Window");
			// Two won rallies clear 21 and release 22. Next stays disabled behind Wait Wall while
			// the study runs: the slider reads 0.50 after 2.5 s, and Next is enabled by 5.1 s.
			Assert.Contains ("End/Win", screen);
			Assert.Contains ("End/End Next: button btn_next (disabled)", screen);
			Assert.Contains ("End/Wait Wall", screen);
			Assert.Contains ("ad_result.html (visible)", screen);
			Assert.True (PPPlayerPrefs.GetStageClear (21));
			Assert.True (PPPlayerPrefs.GetStageRelease (22));
			Assert.Contains ("End/Slider: slider 0.50", s.Run ("wait 2.5"));
			Assert.Equal ("se_ai_study", SoundManager.instance.sePlay.clip.name);
			screen = s.Run ("wait 2.6");
			Assert.Contains ("End/End Next: button btn_next\n", screen);
			Assert.DoesNotContain ("Wait Wall", screen);
			// Next opens level 22, hides both ads and stores the select as 2, the level within its
			// difficulty.
			screen = s.Run ("click End Next");
			Assert.Equal ("22", Any<UILabel> ("Level").text);
			Assert.Contains ("Ready/Ready Start", screen);
			Assert.Contains ("ad_result.html (hidden)", screen);
			Assert.Contains ("ad_big.html (hidden)", screen);
			Assert.Equal (2, PlayerPrefs.GetInt (Config.KEY_STAGE_SELECT));
		}
	}

	[Fact]
	public void ALossOffersARetryOfTheSameStageAndShareShares () {
		using (var s = Open (Config.Difficulty.NOMAL, 3)) {
			// Losing both rallies on NOMAL 3 turns Next into retry and leaves 23 uncleared. Next
			// then replays 23.
			s.Run ("click Ready Start", "wait 6", "click Judge Window", "click Ready Start", "wait 6");
			var screen = s.Run ("click Judge Window");
			Assert.Contains ("End/Lose", screen);
			Assert.Contains ("End/End Next: button retry_BTN\n", screen);
			Assert.False (PPPlayerPrefs.GetStageClear (23));
			s.Run ("click End Share");
			Assert.Contains ("Share: ", s.Log.ToString ());
			Assert.Contains ("Ready/Ready Start", s.Run ("click End Next"));
			Assert.Equal ("23", Any<UILabel> ("Level").text);
		}
	}

	[Fact]
	public void NextLevelPurgeReleasesTheNextStageAndTheUpperDifficulties () {
		using (var s = Open (Config.Difficulty.HARD, 20)) {
			var end = Any<GameStateViewEnd> ("End");
			// Ending HARD 20 releases 61, the first level of the next block. The third call
			// differs from the second only in a select of 19 rather than 20, and only that call
			// releases 81.
			for (int i = 41; i < 55; i++) {
				PPPlayerPrefs.SetStageRelease (i);
			}
			end.NextlevelPurge ();
			Assert.True (PPPlayerPrefs.GetStageRelease (61));
			Assert.False (PPPlayerPrefs.GetStageRelease (81));
			for (int i = 62; i < 76; i++) {
				PPPlayerPrefs.SetStageRelease (i);
			}
			PlayerPrefs.SetInt (Config.KEY_STAGE_DIFFICULTY, 3);
			end.NextlevelPurge ();
			Assert.False (PPPlayerPrefs.GetStageRelease (81));
			PlayerPrefs.SetInt (Config.KEY_STAGE_SELECT, 19);
			end.NextlevelPurge ();
			Assert.True (PPPlayerPrefs.GetStageRelease (81));
		}
	}

	[Fact]
	public void NextButtonMovesToTheRightStageForEachBranch () {
		using (var s = Open (Config.Difficulty.NOMAL, 1)) {
			var end = Any<GameStateViewEnd> ("End");
			// Each row holds the difficulty, the select, the expected difficulty, the expected
			// select and 1 for a win. A win on level 7 moves to level 8. The last level of
			// difficulty 2 moves to level 1 of difficulty 3. Level 20 of difficulty 3 or 4 stays
			// put, and a loss keeps the stage.
			foreach (var c in new[] { new[] { 1, 7, 1, 8, 1 }, new[] { 2, 20, 3, 1, 1 }, new[] { 3, 20, 3, 20, 1 }, new[] { 4, 20, 4, 20, 1 }, new[] { 0, 5, 0, 5, 0 } }) {
				PlayerPrefs.SetInt (Config.KEY_STAGE_DIFFICULTY, c [0]);
				PlayerPrefs.SetInt (Config.KEY_STAGE_SELECT, c [1]);
				end.Init (c [4] == 1);
				end.OnNextButtonHandler ();
				Assert.Equal (c [2], PlayerPrefs.GetInt (Config.KEY_STAGE_DIFFICULTY));
				Assert.Equal (c [3], PlayerPrefs.GetInt (Config.KEY_STAGE_SELECT));
			}
		}
	}

	[Fact]
	public void DebugPlaysOnTheDebugDataAndReturnsToTheDebugScene () {
		// Debug play shows Debug, level 999 and two balls. After two lost rallies, judging returns
		// to the debug scene, and the pool captured during play then compares equal to null.
		using (var s = new Session ("click Debug", "click Debug Start", "wait 0.1")) {
			var screen = s.Run ("click Howto Close");
			Assert.Equal ("Debug", Any<UILabel> ("Difficulty").text);
			Assert.Equal ("999", Any<UILabel> ("Level").text);
			Assert.True (GameSceneController.instance.isDebugMode);
			Assert.Equal (2, Balls ().Length);
			var pool = DontLoadDestroyPool.instance;
			s.Run ("click Ready Start", "wait 8", "click Judge Window", "click Ready Start", "wait 8");
			screen = s.Run ("click Judge Window");
			Assert.Contains ("Debug Start: button", screen);
			Assert.True (pool == null);
			Assert.NotNull (GameObject.Find ("DebugData"));
		}
	}

	[Fact]
	public void OneBannerCrossesScenesAndEveryAdReloadsOnResume () {
		using (var s = Open (Config.Difficulty.NOMAL, 1)) {
			// Only one banner object exists after the scene change. Each ad view set to
			// about:blank keeps that page through pause and gets its own url back on resume.
			Assert.Single (GameObject.FindGameObjectsWithTag (BannerAdController.TAG_NAME));
			var big = BigAdController.instance;
			Assert.Contains ("ad_result.html (hidden)", s.Player.Screen ());
			big.Show ();
			Assert.Contains ("AdFance", s.Run ("wait 0.02"));
			big.Hide ();
			Assert.DoesNotContain ("Ad TapScreen", s.Run ("wait 0.02"));
			var views = new[] { BannerAdController.instance.webViewObject, big.webViewObject, RectangleAdController.instance.webViewObject };
			var urls = views.Select (v => v.url).ToArray ();
			foreach (var view in views) {
				view.LoadURL ("about:blank");
			}
			s.Run ("pause");
			Assert.All (views, v => Assert.Equal ("about:blank", v.url));
			s.Run ("resume");
			Assert.Equal (urls, views.Select (v => v.url));
		}
	}
}
