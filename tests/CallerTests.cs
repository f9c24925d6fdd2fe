using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

class ManualThing : ManualSingletonMono<ManualThing> {
}

class PageView : UIWebView {
	public string heard;

	public PageView () {
		url = "http://page/";
	}

	public override void OnShouldStartLoadWithRequest (string msg) {
		heard = msg;
	}
}

public class CallerTests {
	/// <summary>
	/// Keeps the last object named WebViewObject in the host's list, or null when there is none.
	/// </summary>
	static WebViewObject LastWebView () {
		WebViewObject found = null;
		foreach (var go in EngineHost.Objects) {
			if (go.name == "WebViewObject") {
				found = go.GetComponent<WebViewObject> ();
			}
		}
		return found;
	}

	[Fact]
	public void RankingTellsEachSubscriberOnceAndDoesNothingWhileSignedOut () {
		using (var s = new Session ()) {
			// The board id and the sign-in switch are static, so the finally block puts both back
			// for the tests that follow.
			var board = RankingUtility.leaderboardID;
			var told = new List<bool> ();
			int rank = -1;
			try {
				RankingUtility.leaderboardID = "board-" + Guid.NewGuid ();
				RankingUtility.OnProcessAuthentication += told.Add;
				RankingUtility.Auth ();
				Assert.True (RankingUtility.isInit);
				RankingUtility.GetRanking (r => rank = r);
				Assert.Equal (0, rank);
				RankingUtility.ReportScore (5);
				RankingUtility.GetRanking (r => rank = r);
				Assert.Equal (1, rank);

				Social.signInEnabled = false;
				// Subscribing again before the second Auth: told ends as true, false, so the first
				// subscription was not called a second time.
				RankingUtility.OnProcessAuthentication += told.Add;
				RankingUtility.Auth ();
				Assert.Equal (new[] { true, false }, told);
				var logged = s.Log.ToString ().Length;
				rank = -1;
				RankingUtility.ReportScore (9);
				RankingUtility.ShowLeaderboardUI ();
				RankingUtility.GetRanking (r => rank = r);
				Assert.Equal (-1, rank);
				Assert.Equal (logged, s.Log.ToString ().Length);

				Social.signInEnabled = true;
				RankingUtility.Auth ();
				RankingUtility.ShowLeaderboardUI ();
				// The board still shows 5, not 9, because the score reported while signed out
				// never reached the table.
				Assert.Contains (RankingUtility.leaderboardID + ": Player 5\n", s.Log.ToString ());
			} finally {
				Social.signInEnabled = true;
				RankingUtility.leaderboardID = board;
			}
		}
	}

	[Fact]
	public void UIWebViewOpensItsUrlFullScreenAndPassesCallsBothWays () {
		using (var s = new Session ()) {
			// Adding the component makes the web view with the url from the PageView constructor,
			// zero margins, visibility on and one injected script. Margins later pass through in
			// left, top, right, bottom order.
			var page = new GameObject ("Page").AddComponent<PageView> ();
			var web = LastWebView ();
			Assert.Equal ("http://page/", web.url);
			Assert.Equal (new[] { 0, 0, 0, 0 }, web.margins);
			Assert.True (web.visibility);
			Assert.Contains ("window.Unity", Assert.Single (web.scripts));

			page.LoadUrl ("http://other/");
			page.SetLayout (1, 2, 3, 4);
			page.Hide ();
			Assert.Equal ("http://other/", web.url);
			Assert.Equal ("http://other/", page.url);
			Assert.Equal (new[] { 1, 2, 3, 4 }, web.margins);
			Assert.False (web.visibility);
			page.Show ();
			Assert.True (web.visibility);

			// A page message reaches OnShouldStartLoadWithRequest through the Init callback.
			web.CallFromJS ("msg");
			Assert.Equal ("msg", page.heard);
		}
	}

	[Fact]
	public void SampleWebViewOpensItsUrlAboveAQuarterOfTheScreenOnStart () {
		using (var s = new Session ()) {
			var sample = new GameObject ("Sample").AddComponent<SampleWebView> ();
			sample.Url = "http://sample/";
			s.Run ("wait 0.02");
			var web = LastWebView ();
			Assert.Equal ("http://sample/", web.url);
			Assert.Equal (new[] { 5, 5, 5, 320 }, web.margins);
			Assert.True (web.visibility);
		}
	}

	[Fact]
	public void ViewManagerGetsAControllerWithoutShowingAndHidesAll () {
		using (var s = new Session ()) {
			var views = ViewManager.instance;
			// GetController builds the Howto controller but leaves it inactive, and currentViews
			// holds a single entry.
			var howto = views.GetController (ViewIndex.Howto);
			Assert.IsType<HowtoViewController> (howto);
			Assert.False (howto.gameObject.activeSelf);
			Assert.Single (views.currentViews);

			howto.gameObject.SetActive (true);
			views.ShowView (ViewIndex.StageSelectView);
			// HideAllView empties currentViews, and afterwards none of the three views can be
			// found by name, including the Howto one activated by hand.
			views.HideAllView ();
			Assert.Empty (views.currentViews);
			foreach (var name in new[] { "TopView", "StageSelectView", "HowtoView" }) {
				Assert.Null (GameObject.Find (name));
			}
		}
	}

	[Fact]
	public void SoundManagerStopsRestartsPlaysAClipAndStaysSilentWithSoundOff () {
		using (var s = new Session ()) {
			var sound = SoundManager.instance;
			var other = new AudioClip ("other");
			// BGMStop clears the clip as well as stopping. With the sound flag at 0, neither
			// BGMPlay overload sets a clip.
			sound.BGMStop ();
			Assert.Null (sound.bgmPlay.clip);
			Assert.False (sound.bgmPlay.isPlaying);
			sound.BGMPlay (BGMType.xxxx);
			Assert.Equal ("bgm_main", sound.bgmPlay.clip.name);
			Assert.True (sound.bgmPlay.isPlaying && sound.bgmPlay.loop);
			sound.BGMPlay (other);
			Assert.Same (other, sound.bgmPlay.clip);
			Assert.True (sound.bgmPlay.isPlaying);

			sound.BGMStop ();
			PlayerPrefs.SetInt (Config.KEY_SOUND_FLG, 0);
			sound.BGMPlay (BGMType.xxxx);
			sound.BGMPlay (other);
			Assert.Null (sound.bgmPlay.clip);
			Assert.False (sound.bgmPlay.isPlaying);
		}
	}

	[Fact]
	public void FindDeepFindsANestedChildAndInactiveOnesOnlyWhenAsked () {
		using (var s = new Session ()) {
			var root = new GameObject ("Root");
			var mid = new GameObject ("Mid");
			var deep = new GameObject ("Deep");
			mid.transform.parent = root.transform;
			deep.transform.parent = mid.transform;
			Assert.Same (deep, root.FindDeep ("Deep"));
			Assert.Same (deep, root.transform.FindDeep ("Deep"));
			Assert.Null (root.FindDeep ("Nobody"));

			// With Mid inactive, Deep is reached only when the second argument is true, in both
			// the GameObject and the Transform form.
			mid.SetActive (false);
			Assert.Null (root.FindDeep ("Deep"));
			Assert.Null (root.transform.FindDeep ("Deep"));
			Assert.Same (deep, root.FindDeep ("Deep", true));
			Assert.Same (deep, root.transform.FindDeep ("Deep", true));
		}
	}

	[Fact]
	public void ChangeSpriteTakesAKnownAtlasSpriteAndItsSizeAndIgnoresAnUnknownOne () {
		using (var s = new Session ()) {
			var atlas = new GameObject ("TestAtlas").AddComponent<UIAtlas> ();
			atlas.spriteList.Add (new UISpriteData { name = "wide", width = 30, height = 40 });
			var sprite = new GameObject ("Sprite").AddComponent<UISprite> ();
			sprite.atlas = atlas;
			sprite.spriteName = "old";

			// An unknown name leaves the sprite name and a width of 100 unchanged. A known name
			// copies the atlas entry's 30 by 40 size.
			sprite.ChangeSprite ("nothing");
			Assert.Equal ("old", sprite.spriteName);
			Assert.Equal (100, sprite.width);
			sprite.ChangeSprite ("wide");
			Assert.Equal ("wide", sprite.spriteName);
			Assert.Equal (30, sprite.width);
			Assert.Equal (40, sprite.height);
		}
	}

	[Fact]
	public void JsonNodeReadsListsAndObjectsAndRefusesTheWrongIndexer () {
		using (var s = new Session ()) {
			var node = JsonNode.Parse ("{\"list\":[7,\"two\",9],\"n\":5}");
			var list = node ["list"];
			Assert.Equal (2, node.Count);
			Assert.Equal (3, list.Count);
			// Integers come back as long, and a missing key gives an empty node rather than null.
			// The wrong kind of indexer throws a plain Exception, which Assert.Throws matches
			// exactly.
			Assert.Equal ("two", list [1].Get<string> ());
			Assert.Equal (5L, node ["n"].Get<long> ());
			Assert.Equal (0, node ["missing"].Count);
			var items = new List<object> ();
			foreach (var item in list) {
				items.Add (item.Get<object> ());
			}
			Assert.Equal (new object[] { 7L, "two", 9L }, items);

			Assert.Throws<Exception> (() => list ["x"]);
			Assert.Throws<Exception> (() => node [0]);
		}
	}

	[Fact]
	public void ManualSingletonKeepsTheFirstUntilItIsDestroyedAndSingletonIsShared () {
		using (var s = new Session ()) {
			var first = new GameObject ("First").AddComponent<ManualThing> ();
			// A second component does not take over instance, and destroying it leaves the first
			// in place.
			var extra = new GameObject ("Extra").AddComponent<ManualThing> ();
			Assert.Same (first, ManualThing.instance);
			UnityEngine.Object.Destroy (extra.gameObject);
			s.Run ("wait 0.02");
			Assert.Same (first, ManualThing.instance);
			UnityEngine.Object.Destroy (first.gameObject);
			s.Run ("wait 0.02");
			// ReferenceEquals skips any == overload on the engine's Object type, so the static
			// field itself must be null.
			Assert.True (ReferenceEquals (null, ManualThing.instance));

			var shared = Singleton<List<int>>.instance;
			Assert.NotNull (shared);
			Assert.Same (shared, Singleton<List<int>>.instance);
		}
	}
}
