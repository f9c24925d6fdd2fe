/*
 * Checks three pieces the game builds on, each inside a Session disposed at the end. These are the
 * stage table read from Resources through JsonNode into StageData, the PlayerPrefs defaults
 * written on first run and kept across a relaunch, and CoroutineUtil callbacks timed in frames or
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BuildTests {
	[Fact]
	public void StageTableLoadsALevelThroughJsonNodeAndAMissingKeyReadsMinusOne () {
		using (new Session ()) {
			var node = JsonNode.Parse (((TextAsset)Resources.Load (Config.STAGE_DATA_PATH)).text);
			var stage = new StageData ();
			stage.SetData (node ["45"].Get<IDictionary> ());
			Assert.Equal (100, node.Count);
			Assert.Equal (45, stage.id);
			Assert.Equal (5, stage.stage_id);
			Assert.Equal (2, stage.ball_count);
			Assert.InRange (stage.ball_speed, 1.4f, 1.5f);

			// JsonNode gives numbers as long, so the partial row holds id as 7L, and every key the
			// row lacks reads -1.
			var partial = new StageData (new Dictionary<string, object> { { "id", 7L } });
			Assert.Equal (7, partial.id);
			Assert.Equal (-1, partial.ball_count);
			Assert.Equal (-1f, partial.curve_rate);
		}
	}

	[Fact]
	public void FirstRunWritesDefaultsOnceAndScoreCountsClearedStages () {
		using (var s = new Session ()) {
			Assert.Equal (1, PlayerPrefs.GetInt (Config.KEY_SOUND_FLG));
			Assert.True (PPPlayerPrefs.GetStageRelease (21));
			Assert.False (PPPlayerPrefs.GetStageRelease (61));
			PlayerPrefs.SetInt (Config.KEY_SOUND_FLG, 0);
			// Clearing stage 3 twice counts once, so stages 3 and 100 make the score of 2 checked
			// after the relaunch. That relaunch also shows the sound flag of 0 was not reset to
			// its default.
			PPPlayerPrefs.SetStageClear (3);
			PPPlayerPrefs.SetStageClear (3);
			PPPlayerPrefs.SetStageClear (100);

			s.Relaunch ();
			Assert.Equal (0, PlayerPrefs.GetInt (Config.KEY_SOUND_FLG));
			Assert.Equal (2, PPPlayerPrefs.GetScore ());
		}
	}

	[Fact]
	public void CoroutineUtilCallsBackAfterTheFramesOrSecondsAskedAcrossASceneLoad () {
		using (var s = new Session ()) {
			var calls = new List<string> ();
			CoroutineUtil.instance.CallWaitForOneFrame (() => calls.Add ("frame"));
			CoroutineUtil.instance.CallWaitForTargetFrame (0, () => calls.Add ("now"));
			CoroutineUtil.instance.CallWaitForTargetFrame (3, () => calls.Add ("three"));
			CoroutineUtil.instance.CallWaitForSeconds (1, () => calls.Add ("second"));
			Assert.Equal (new[] { "now" }, calls);
			s.Run ("wait 0.05");
			Assert.Equal (new[] { "now", "frame", "three" }, calls);
			s.Run ("click Debug", "wait 0.5");
			Assert.Equal (3, calls.Count);
			// Only now, about 1.05 seconds after the call and after the scene load that clicking
			// Debug starts, does the one-second callback run.
			s.Run ("wait 0.5");
			Assert.Equal ("second", calls [3]);
			Assert.NotNull (GameObject.Find ("DebugData"));
		}
	}
}
