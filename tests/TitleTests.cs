/*
 * Drives the title flow end to end: each test opens a Session on a fresh data folder, feeds it
 * wait and click commands, and checks the rendered screen text, the log, PlayerPrefs values and
 * live components. Several tests write PlayerPrefs first and then relaunch or click, so the saved
 * state is in place before the scene reads it. Launch counting, the review prompt, stage and level
 * unlocking, and the view stack are each pinned down here.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class TitleTests {
	[Fact]
	public void LaunchPlaysBgmShowsTopAndCountsLaunches () {
		using (var s = new Session ()) {
			var screen = s.Run ("wait 0.1");
			Assert.Contains ("TopView/Start: button", screen);
			Assert.Contains ("BGM: bgm_main", screen);
			// The constructor's launch is counted as 1, and each Relaunch adds one more.
			Assert.Equal (1, PlayerPrefs.GetInt (Config.LAUNCH));
			s.Relaunch ();
			s.Run ("wait 0.1");
			Assert.Equal (2, PlayerPrefs.GetInt (Config.LAUNCH));
		}
	}

	[Fact]
	public void EveryFifthLaunchShowsTheReviewUntilOneIsGiven () {
		using (var s = new Session ()) {
			// The loop checks launches 1 to 4 and relaunches after each, so the assertion below
			// runs on launch 5.
			for (int i = 0; i < 4; i++) {
				Assert.DoesNotContain ("Review OK", s.Run ("wait 0.1"));
				s.Relaunch ();
			}
			Assert.Contains ("ReviewView/Window: sprite bg_window2", s.Run ("wait 0.1"));
			// Calling Init with "0" by hand should switch the window from bg_window2 to bg_window.
			Session.Find<ReviewViewController> ("ReviewView").Init ("0");
			Assert.Equal ("bg_window", Session.Find<UISprite> ("Window").spriteName);
			Assert.DoesNotContain ("Review OK", s.Run ("click Review OK"));
			// Accepting the review releases stage 61 and sets the review flag to 1.
			Assert.True (PPPlayerPrefs.GetStageRelease (61));
			Assert.Equal (1, PlayerPrefs.GetInt (Config.REVIEW));
			Assert.Contains ("OpenURL: https://play.google.com/store/apps/details?id=YOUR_APP_ID", s.Log.ToString ());
			// Launches 6 to 10 include the tenth, a multiple of five, but the review must stay
			// hidden once it has been given.
			for (int i = 0; i < 5; i++) {
				s.Relaunch ();
				Assert.DoesNotContain ("Review OK", s.Run ("wait 0.1"));
			}
		}
	}

	[Fact]
	public void ReviewCloseAndNoHideTheReview () {
		foreach (var button in new[] { "Review Close", "Review No" }) {
			using (var s = new Session ()) {
				// The constructor already counted launch 1; setting the count to 4 makes the next
				// relaunch launch 5, so the review appears.
				PlayerPrefs.SetInt (Config.LAUNCH, 4);
				PlayerPrefs.Save ();
				s.Relaunch ();
				Assert.Contains (button, s.Run ("wait 0.1"));
				var screen = s.Run ("click " + button);
				Assert.DoesNotContain ("ReviewView", screen);
				Assert.Contains ("TopView/Start", screen);
				// Only the OK button releases stage 61; Close and No just dismiss the prompt.
				Assert.False (PPPlayerPrefs.GetStageRelease (61));
			}
		}
	}

	[Fact]
	public void TopEffectsDriftAndBounceInsideTheScreen () {
		using (var s = new Session ()) {
			var effect = Session.Find<TopEffect> ("TopEffect 1");
			var start = effect.transform.position;
			s.Run ("wait 1");
			Assert.NotEqual (start, effect.transform.position);
			// Placing the effect at X 0.5 and moving right makes it hit the edge within the next
			// 0.2 seconds of waiting.
			effect.X = 0.5f;
			effect.VX = 1;
			s.Run ("wait 0.2");
			// A bounce shows up as a negative VX, and X must stay within plus or minus 0.5625.
			Assert.True (effect.VX < 0);
			Assert.InRange (effect.X, -0.5625f, 0.5625f);
		}
	}

	[Fact]
	public void StartOpensStageSelectWithEachDifficultyLockedOrNot () {
		using (var s = new Session ("click Start")) {
			var screen = s.Player.Screen ();
			Assert.DoesNotContain ("TopView", screen);
			// On a fresh save HARD is already open while SUPER shows the off sprite and a Lock
			// child.
			Assert.Contains ("StageSelectView/Stage HARD: button btn_stage_select_on", screen);
			Assert.Contains ("StageSelectView/Stage SUPER: button btn_stage_select_off", screen);
			Assert.Contains ("Stage SUPER/Lock", screen);
			Assert.DoesNotContain ("Stage EASY/Lock", screen);
		}
	}

	[Fact]
	public void HowtoOpensAndCloseReturnsToTop () {
		using (var s = new Session ("click Howto")) {
			Assert.Contains ("HowtoView/Howto Close", s.Player.Screen ());
			var screen = s.Run ("click Howto Close");
			Assert.DoesNotContain ("HowtoView", screen);
			Assert.Contains ("TopView/Start", screen);
		}
	}

	[Fact]
	public void ShareSharesAndTheIconIsCopiedAtWake () {
		using (var s = new Session ("click Share")) {
			Assert.Contains ("Share: これクリアできたら反射神経やばい", s.Log.ToString ());
			Assert.Equal (File.ReadAllBytes (Path.Combine (Application.dataPath, "assets/ios_icon.png")),
				File.ReadAllBytes (Path.Combine (s.Folder, "ios_icon.png")));
		}
	}

	[Fact]
	public void SoundFlipsTheFlagTheBgmAndTheSprite () {
		using (var s = new Session ()) {
			var screen = s.Run ("click Sound");
			Assert.Contains ("TopView/Sound: button btn_sound_off", screen);
			Assert.Contains ("BGM: -", screen);
			Assert.Equal (0, PlayerPrefs.GetInt (Config.KEY_SOUND_FLG));
			screen = s.Run ("click Sound");
			Assert.Contains ("TopView/Sound: button btn_sound_on", screen);
			Assert.Contains ("BGM: bgm_main", screen);
		}
	}

	[Fact]
	public void StageSelectOpensLevelsOrAHintAndBackReturns () {
		using (var s = new Session ("click Start")) {
			// A locked difficulty opens a popup that names the difficulty before it, so SUPER
			// points to HARD and SUPECIL to SUPER.
			Assert.Contains ("PopupView/Message: label \"「HARD」を15個クリアすると開放されます。\"", s.Run ("click Stage SUPER"));
			Assert.Contains ("StageSelectView", s.Run ("click Popup Close"));
			Assert.DoesNotContain ("PopupView", s.Player.Screen ());
			Assert.Contains ("「SUPER」を15個クリアすると開放されます。", s.Run ("click Stage SUPECIL"));
			Assert.Contains ("TopView/Start", s.Run ("click Popup Close", "click Stage Back"));
			s.Run ("click Start");
			Assert.Contains ("LevelSelectView/Difficulty: sprite level_select_difficulty_3", s.Run ("click Stage HARD"));
			// HARD is stored as difficulty 2 but shown with the sprite level_select_difficulty_3.
			Assert.Equal (2, PlayerPrefs.GetInt (Config.KEY_STAGE_DIFFICULTY));
			Assert.Contains ("StageSelectView/Stage EASY", s.Run ("click Level Back"));
		}
	}

	[Fact]
	public void LockedHardDoesNothing () {
		using (var s = new Session ()) {
			// Clearing the release flag for stage 41 is enough to lock HARD. Clicking it then
			// opens neither the level list nor a hint popup.
			PlayerPrefs.SetInt (string.Format (Config.KEY_STAGE_RELEASE, 41), 0);
			var screen = s.Run ("click Start", "click Stage HARD");
			Assert.Contains ("StageSelectView/Stage HARD: button btn_stage_select_off", screen);
			Assert.DoesNotContain ("LevelSelectView", screen);
			Assert.DoesNotContain ("PopupView", screen);
		}
	}

	[Fact]
	public void LevelCellsShowClearTutorialLockAndNumbers () {
		using (var s = new Session ()) {
			// Stage 1 cleared and stage 2 released leave stage 3 as the first locked cell.
			PPPlayerPrefs.SetStageClear (1);
			PPPlayerPrefs.SetStageRelease (2);
			var screen = s.Run ("click Start", "click Stage EASY");
			Assert.Contains ("Level 01/Mark", screen);
			Assert.Contains ("Level 01/clear", screen);
			Assert.DoesNotContain ("Level 02/clear", screen);
			Assert.Contains ("Level 02/Label: label \"02\"", screen);
			// A locked level's button is disabled and gets a Lock child.
			Assert.Contains ("LevelSelectView/Level 03: button btn_level_select_off (disabled)", screen);
			Assert.Contains ("Level 03/Lock", screen);
			screen = s.Run ("click Level Back", "click Stage NOMAL");
			Assert.DoesNotContain ("Level 01/Mark", screen);
			Assert.Contains ("Level 01/Label: label \"21\"", screen);
			Assert.Contains ("Level 02/Label: label \"02\"", screen);
		}
	}

	[Fact]
	public void LevelStoresTheStageAndLoadsTheGameButALockedOneTakesNoTap () {
		using (var s = new Session ("click Start", "click Stage EASY")) {
			// The failed click may be reported on the screen or in the log, so both are searched.
			Assert.Contains ("no active button Level 02", s.Run ("click Level 02") + s.Log);
			// Opening a level stores its number under KEY_STAGE_SELECT and replaces the title
			// scene with the game UI.
			Assert.Contains ("NGUIRootUI", s.Run ("click Level 01"));
			Assert.Equal (1, PlayerPrefs.GetInt (Config.KEY_STAGE_SELECT));
			Assert.Null (GameObject.Find ("TopView"));
		}
	}

	[Fact]
	public void DebugLoadsTheDebugScene () {
		using (var s = new Session ()) {
			var screen = s.Run ("click Debug");
			Assert.Contains ("Debug Start: button", screen);
			Assert.DoesNotContain ("TopView", screen);
		}
	}

	[Fact]
	public void ViewManagerStacksViewsAndPopsTheNewest () {
		using (var s = new Session ()) {
			// The title scene has already pushed one view, so two more Howto shows make three
			// entries.
			var views = ViewManager.instance;
			views.ShowView (ViewIndex.Howto);
			views.ShowView (ViewIndex.Howto);
			Assert.Equal (3, views.currentViews.Count);
			// HideView pops the newest view, which leaves the second Howto at index 1.
			views.HideView ();
			Assert.Equal ("HowtoView", views.currentViews [1].name);
			views.HideView ();
			views.HideView ();
			Assert.Empty (views.currentViews);
			// Hiding with an empty stack throws instead of doing nothing.
			Assert.Throws<System.ArgumentOutOfRangeException> (() => views.HideView ());
		}
	}
}
