/*
 * Builds each scene's objects in code for EngineHost: Register maps scene indexes 0, 1 and 2 to
 * Title, Game and DebugScene and adds the ball and hit-effect prefabs. Every scene builder calls
 * Common first, which makes the shared objects and the atlas that later Sprite calls attach to.
 * Small helpers each create a named node under a parent and add one component; View and StateView
 * leave views inactive, and Set writes serialized fields by reflection where they are private. The
 * object names given here are the ones Program.Click matches and Program.Screen prints.
 */
using System;
using UnityEngine;

/// <summary>
/// Builds the game's three scenes and two prefabs in code, each object named as the scripts look
/// it up. Art is blank: sprites are names in one placeholder atlas, clips are named placeholders.
/// </summary>
public static class Scenes {
	/// <summary>The UI camera's orthographic size: screen points map to world units by this / 640.</summary>
	const float UiScale = 1f / 640;

	/// <summary>
	/// Only these names get atlas entries, each 100 by 100; other sprite names, such as btn_start,
	/// are still set, but GetSprite finds nothing for them, so MakePixelPerfect keeps the widget's
	/// size.
	/// </summary>
	static readonly string[] SpriteNames = {
		"star_on", "star_off", "bg_window", "bg_window2", "btn_sound_on", "btn_sound_off",
		"btn_stage_select_on", "btn_stage_select_off", "btn_level_select_on", "btn_level_select_off",
		"btn_next", "retry_BTN", "level_select_difficulty_1", "level_select_difficulty_2",
		"level_select_difficulty_3", "level_select_difficulty_4", "level_select_difficulty_5",
	};

	/// <summary>
	/// Replaced by each Common call and read by Sprite, so sprites take the atlas of the scene
	/// being built.
	/// </summary>
	static UIAtlas atlas;

	public static void Register () {
		EngineHost.RegisterScene (0, Title);
		EngineHost.RegisterScene (1, Game);
		EngineHost.RegisterScene (2, DebugScene);
		// Prefabs are keyed by the full path, while the prefab object itself is named after the
		// last segment, Ball or HitEffect.
		EngineHost.RegisterPrefab ("Prefab/Object/Ball", () => {
			var ball = Node ("Ball", null, Vector3.zero);
			ball.tag = "Ball";
			ball.AddComponent<Rigidbody> ();
			ball.AddComponent<SphereCollider> ();
			ball.AddComponent<Ball> ();
			return ball;
		});
		EngineHost.RegisterPrefab ("Prefab/Effect/HitEffect", () => Sprite ("HitEffect", null, "effect_hit").gameObject);
	}

	static void Title () {
		Common ();
		Node ("PPPlayerPrefs", null, Vector3.zero).AddComponent<PPPlayerPrefs> ();
		Node ("SNSUtil", null, Vector3.zero).AddComponent<SNSUtil> ();
		var root = Node ("UI Root", null, Vector3.zero).transform;
		var content = Node ("ViewContent", root, Vector3.zero);
		content.tag = "ViewContent";
		var rootScene = Node ("RootSceneController", null, Vector3.zero).AddComponent<RootSceneController> ();

		// View leaves this inactive, so its child buttons are not tappable until the view is
		// activated.
		var top = View<TopViewController> ("TopView", content.transform);
		top.btnSound = Button ("Sound", top.transform, "btn_sound_on", top.OnSoundButtonHandler);
		top.rankingObject = Node ("Ranking", top.transform, Vector3.zero);
		top.rankingLabel = Label ("Ranking Label", top.rankingObject.transform, "");
		Button ("Start", top.transform, "btn_start", top.OnStartButtonHandler);
		Button ("Howto", top.transform, "btn_howto", top.OnHowtoButtonHandler);
		Button ("Share", top.transform, "btn_share", top.OnShareButtonHandler);
		Button ("Debug", top.transform, "btn_debug", rootScene.OnDebugButtonHandler);

		var stage = View<StageSelectViewController> ("StageSelectView", content.transform);
		Button ("Stage Back", stage.transform, "btn_back", stage.OnBAckButtonHandler);
		foreach (Config.Difficulty d in Enum.GetValues (typeof(Config.Difficulty))) {
			var difficulty = d;
			var button = Button ("Stage " + d, stage.transform, "btn_stage_select_off", () => stage.OnSelectButtonHandler (difficulty));
			var cell = button.gameObject.AddComponent<GameStageCellView> ();
			cell.button = button;
			cell.difficulty = d;
			cell.levelLabel = Label ("Label", cell.transform, d.ToString ());
			cell.lockObject = Sprite ("Lock", cell.transform, "icon_lock").gameObject;
		}

		var level = View<LevelSelectController> ("LevelSelectView", content.transform);
		level.difficultyLabel = Sprite ("Difficulty", level.transform, "level_select_difficulty_1");
		Button ("Level Back", level.transform, "btn_back", level.OnBackButtonHandler);
		for (int i = 1; i <= Config.StageCount; i++) {
			// The copy gives each lambda its own level; capturing i would give every handler the
			// value after the loop, Config.StageCount + 1.
			int number = i;
			// The 00 format pads to two digits: level 7 is named Level 07, level 12 Level 12.
			var button = Button ("Level " + i.ToString ("00"), level.transform, "btn_level_select_off", () => level.OnSelectButtonHandler (number));
			// With a collider present, UIButton.isTappable also needs the collider enabled, so
			// disabling it blocks clicks on this cell.
			button.gameObject.AddComponent<BoxCollider> ();
			var cell = button.gameObject.AddComponent<LevelCellController> ();
			cell.button = button;
			cell.level = i;
			cell.levelLabel = Label ("Label", cell.transform, "");
			cell.levelLabel2 = Label ("Label2", cell.transform, "STAGE");
			cell.lockObject = Sprite ("Lock", cell.transform, "icon_lock").gameObject;
			cell.markObject = Sprite ("Mark", cell.transform, "icon_tutorial").gameObject;
			Sprite ("clear", cell.transform, "icon_clear");
		}

		var howto = View<HowtoViewController> ("HowtoView", content.transform);
		Button ("Howto Close", howto.transform, "btn_close", howto.OnCloseButtonHandler);

		var review = View<ReviewViewController> ("ReviewView", content.transform);
		review.bgSprite = Sprite ("Window", review.transform, "bg_window");
		Button ("Review OK", review.transform, "btn_ok", review.OnOkButton);
		Button ("Review Close", review.transform, "btn_close", review.OnCloseButton);
		Button ("Review No", review.transform, "btn_no", review.OnNoButton);

		var popup = View<PopUpViewController> ("PopupView", content.transform);
		popup.label = Label ("Message", popup.transform, "");
		Button ("Popup Close", popup.transform, "btn_close", popup.OnCloseButton);

		Banner (root);
		for (int i = 1; i <= 3; i++) {
			var effect = Sprite ("TopEffect " + i, root, "effect_ball").gameObject;
			// Start positions are (-0.3, 0.2), (0, 0.4) and (0.3, 0.6) for i from 1 to 3.
			effect.transform.localPosition = new Vector3 (-0.3f + 0.3f * (i - 1), 0.2f * i, 0);
			// The Rigidbody2D makes Program.Shown list these as effects.
			effect.AddComponent<Rigidbody2D> ();
			effect.AddComponent<TopEffect> ();
		}
	}

	static void Game () {
		Common ();
		var stageCamera = Node ("Stage Camera", null, new Vector3 (0, 10, -37)).AddComponent<Camera> ();
		stageCamera.gameObject.tag = "StageCamera";
		var root = Node ("NGUIRootUI", null, Vector3.zero).transform;
		Sprite ("AdFance", root, "bg_fence").gameObject.SetActive (false);
		Sprite ("Ad TapScreen", root, "bg_tap").gameObject.SetActive (false);
		var game = Node ("GameSceneController", null, Vector3.zero).AddComponent<GameSceneController> ();
		Set (game, "playerPointLabel", Label ("Player Point", root, "0"));
		Set (game, "enemyPointLabel", Label ("Enemy Point", root, "0"));
		var curve = Label ("Curve", root, "");
		curve.gameObject.SetActive (false);
		Set (game, "curveLabel", curve);

		// The court centre is at y 10 and the walls are placed relative to it: the side walls, 1
		// thick at x ±4.5, leave an 8-unit gap from -4 to 4, top and bottom leave 12 from -6 to 6,
		// and the 80-long walls span z -37.5 to 42.5 around the end walls at -36 and 41.
		var court = Node ("Court", null, new Vector3 (0, 10, 0)).transform;
		Box ("Wall Left", court, new Vector3 (-4.5f, 0, 2.5f), new Vector3 (1, 14, 80));
		Box ("Wall Right", court, new Vector3 (4.5f, 0, 2.5f), new Vector3 (1, 14, 80));
		Box ("Wall Bottom", court, new Vector3 (0, -6.5f, 2.5f), new Vector3 (10, 1, 80));
		Box ("Wall Top", court, new Vector3 (0, 6.5f, 2.5f), new Vector3 (10, 1, 80));
		Box ("Wall Front Isde", court, new Vector3 (0, 0, -36), new Vector3 (10, 14, 1));
		Box ("Wall Back Side", court, new Vector3 (0, 0, 41), new Vector3 (10, 14, 1));
		// Player, Enemy and the goal areas are root objects, so their positions are in world
		// space, not relative to the court.
		var player = Node ("Player", null, new Vector3 (0, 5.5f, -25));
		Box ("Racket", player.transform, Vector3.zero, new Vector3 (3, 3, 0.5f));
		Box ("Center", player.transform, Vector3.zero, new Vector3 (1, 1, 0.6f)).gameObject.tag = "Center";
		var enemy = Node ("Enemy", null, new Vector3 (0, 10, 30));
		Box ("Racket", enemy.transform, Vector3.zero, new Vector3 (3, 3, 0.5f));
		foreach (var area in new[] { "EnemyArea", "PlayerArea" }) {
			var goal = Box (area, null, new Vector3 (0, 10, area == "EnemyArea" ? 36 : -31), new Vector3 (8, 12, 4));
			goal.isTrigger = true;
			goal.gameObject.AddComponent<GoalArea> ();
		}
		var balls = Node ("Balls", null, new Vector3 (-1.5f, 10, 0));
		balls.tag = "Balls";
		// Reposition spaces the direct children 1.5 apart from the Balls origin, so three balls
		// sit at world x -1.5, 0 and 1.5.
		balls.AddComponent<UIGrid> ().cellWidth = 1.5f;
		var rackets = Node ("RacketController", null, Vector3.zero).AddComponent<RacketController> ();
		Set (rackets, "TargetCamera", stageCamera);
		Set (rackets, "PlyerRacket", player);

		// Filled by StateView in GameState order, and handed to the controller only once all five
		// exist.
		var views = new GameObject [5];
		var init = StateView<GameStateViewInit> ("Init", root, views);
		Set (init, "difficultyLabel", Label ("Difficulty", init.transform, ""));
		Set (init, "levelLabel", Label ("Level", init.transform, ""));
		init.howto = Sprite ("Howto", init.transform, "howto").gameObject;
		init.howto.SetActive (false);
		Button ("Howto Close", init.howto.transform, "btn_close", init.OnHowtoClose);
		var ready = StateView<GameStateViewReady> ("Ready", root, views);
		Button ("Ready Start", ready.transform, "btn_start", ready.OnStartButton);
		var play = StateView<GameStateViewPlay> ("Play", root, views);
		Set (play, "EnemyRackert", enemy);
		Set (play, "BallsGameObject", balls);
		var judge = StateView<GameStateViewJudge> ("Judge", root, views);
		Set (judge, "PointGetPlyer", Sprite ("Point Player", judge.transform, "point_player").gameObject);
		Set (judge, "PointGetEnemy", Sprite ("Point Enemy", judge.transform, "point_enemy").gameObject);
		Set (judge, "PlayerPoint", new[] { Sprite ("Star 1", judge.transform, "star_off"), Sprite ("Star 2", judge.transform, "star_off") });
		Button ("Judge Window", judge.transform, "bg_window", judge.OnWindoeTap);
		var end = StateView<GameStateViewEnd> ("End", root, views);
		Set (end, "WinGameObject", Sprite ("Win", end.transform, "end_win").gameObject);
		Set (end, "LoseGameObject", Sprite ("Lose", end.transform, "end_lose").gameObject);
		Set (end, "waitWall", Sprite ("Wait Wall", end.transform, "bg_wait").gameObject);
		Set (end, "slider", Node ("Slider", end.transform, Vector3.zero).AddComponent<UISlider> ());
		var study = Sprite ("AI Study", end.transform, "ai_study").gameObject;
		study.AddComponent<TweenAlpha> ();
		Set (end, "aiStudyGameObject", study);
		end.nextButton = Button ("End Next", end.transform, "btn_next", end.OnNextButtonHandler);
		Button ("End Share", end.transform, "btn_share", end.OnShareButtonHandler);
		end.rankingObject = Node ("Ranking", end.transform, Vector3.zero);
		end.rankingLabel = Label ("Ranking Label", end.rankingObject.transform, "");
		Set (game, "stateViews", views);

		var big = Node ("BigAdController", null, Vector3.zero).AddComponent<BigAdController> ();
		// Big ad corners: x is ±300/640 = ±0.46875, and y runs from (1000 - 640)/640 = 0.5625 down
		// to (380 - 640)/640 = -0.40625.
		AdFrame (big.gameObject, out big.tx, out big.ty, out big.tw, out big.th, 1000, 380);
		var rect = Node ("RectangleAdController", null, Vector3.zero).AddComponent<RectangleAdController> ();
		// Here y runs from 0.1875 down to -0.375.
		AdFrame (rect.gameObject, out rect.tx, out rect.ty, out rect.tw, out rect.th, 760, 400);
		Banner (root);
	}

	/// <summary>Puts a DebugData object with the scene's StageData under the pool; Debug Start
	/// opens the game with it.</summary>
	static void DebugScene () {
		Common ();
		var data = Node ("DebugData", null, Vector3.zero).AddComponent<StageData> ();
		data.ball_count = 2;
		data.ball_speed = 1.2f;
		data.enemy_speed_min = 0.1f;
		data.enemy_speed_max = 0.2f;
		data.enemy_reflexes_min = 0.3f;
		data.enemy_reflexes_max = 0.4f;
		data.curve_rate = 0.3f;
		SingletonMono<DontLoadDestroyPool>.instance.addParent (data.gameObject);
		// A root object, so Screen lists it as Debug Start with no parent prefix.
		Button ("Debug Start", null, "btn_start", () => Application.LoadLevel (1));
	}

	/// <summary>What every scene has: Config, the sound, the UI camera and the atlas.</summary>
	static void Common () {
		// Created first, so it comes first in creation order and is the first awakened when Build
		// finishes.
		Node ("Config", null, Vector3.zero).AddComponent<Config> ();
		var camera = Node ("Main Camera", null, new Vector3 (0, 0, -10));
		camera.tag = "MainCamera";
		var cam = camera.AddComponent<Camera> ();
		cam.orthographic = true;
		// Size 1 makes half the screen height one world unit, which UiScale reaches from 640
		// screen points.
		cam.orthographicSize = 1;
		atlas = Node ("Atlas", null, Vector3.zero).AddComponent<UIAtlas> ();
		foreach (var name in SpriteNames) {
			atlas.spriteList.Add (new UISpriteData { name = name, width = 100, height = 100 });
		}
		var sound = Node ("SoundManager", null, Vector3.zero).AddComponent<SoundManager> ();
		sound.bgmPlay = sound.gameObject.AddComponent<AudioSource> ();
		sound.sePlay = sound.gameObject.AddComponent<AudioSource> ();
		sound.seballPlay = sound.gameObject.AddComponent<AudioSource> ();
		// The one BGM clip; Screen prints bgm_main while it plays.
		sound.bgmClipArray = new System.Collections.Generic.List<AudioClip> { new AudioClip ("bgm_main") };
		sound.seClipArray = new System.Collections.Generic.List<AudioClip> ();
		// Order sets the list index: se_tap is 0 and se_ai_study is 9.
		foreach (var name in new[] { "tap", "bound", "shot", "point", "point_enemy", "clear", "clean_hit", "miss", "curve", "ai_study" }) {
			sound.seClipArray.Add (new AudioClip ("se_" + name));
		}
	}

	static void Banner (Transform root) {
		var banner = Node ("BannerAdController", null, Vector3.zero).AddComponent<BannerAdController> ();
		banner.targetSprite = Sprite ("Banner Target", root, "banner");
		// Sets the world position, not the local one: (100 - 640)/640 puts it at y -0.84375.
		banner.targetSprite.transform.position = new Vector3 (0, (100 - 640) * UiScale, 0);
	}

	/// <summary>Corners of an ad on the UI camera's screen: left/right 60 px in, from y top to y bottom.</summary>
	static void AdFrame (GameObject ad, out Transform tx, out Transform ty, out Transform tw, out Transform th, int top, int bottom) {
		tx = Node ("tx", ad.transform, new Vector3 (-300 * UiScale, (top - 640) * UiScale, 0)).transform;
		ty = Node ("ty", ad.transform, new Vector3 (300 * UiScale, (top - 640) * UiScale, 0)).transform;
		tw = Node ("tw", ad.transform, new Vector3 (300 * UiScale, (bottom - 640) * UiScale, 0)).transform;
		th = Node ("th", ad.transform, new Vector3 (-300 * UiScale, (bottom - 640) * UiScale, 0)).transform;
	}

	static GameObject Node (string name, Transform parent, Vector3 localPosition) {
		var go = new GameObject (name);
		// The parent is set before the position, so localPosition is relative to the parent; a
		// null parent makes it a world position.
		go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		return go;
	}

	static T View<T> (string name, Transform parent) where T : Component {
		var view = Node (name, parent, Vector3.zero);
		// Deactivated before the script is added, so Build skips it when it finishes, and its
		// script is awakened only when a later SetActive(true) reaches EngineHost.Activated.
		view.SetActive (false);
		return view.AddComponent<T> ();
	}

	static T StateView<T> (string name, Transform parent, GameObject[] views) where T : Component {
		var view = View<T> (name, parent);
		// Stored at the index of the GameState member with the same name; a name that matches none
		// gives -1 and the store throws.
		views [Array.FindIndex (Enum.GetNames (typeof(GameSceneController.GameState)), n => n == name)] = view.gameObject;
		return view;
	}

	static UILabel Label (string name, Transform parent, string text) {
		var label = Node (name, parent, Vector3.zero).AddComponent<UILabel> ();
		label.text = text;
		return label;
	}

	static UISprite Sprite (string name, Transform parent, string spriteName) {
		var sprite = Node (name, parent, Vector3.zero).AddComponent<UISprite> ();
		sprite.atlas = atlas;
		sprite.spriteName = spriteName;
		return sprite;
	}

	static UIButton Button (string name, Transform parent, string spriteName, Action onClick) {
		var button = Node (name, parent, Vector3.zero).AddComponent<UIButton> ();
		button.normalSprite = spriteName;
		// Appended, so Program.Click runs the handlers in the order they were added.
		button.onClick.Add (onClick);
		return button;
	}

	static BoxCollider Box (string name, Transform parent, Vector3 localPosition, Vector3 size) {
		var box = Node (name, parent, localPosition).AddComponent<BoxCollider> ();
		box.size = size;
		return box;
	}

	/// <summary>Wires a serialized field, as the scene file does in the editor.</summary>
	static void Set (object target, string field, object value) {
		// GetField finds fields declared on the target's runtime type plus public inherited ones;
		// an unknown name returns null and SetValue then throws, so each name must match the
		// declaration letter for letter.
		target.GetType ().GetField (field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue (target, value);
	}
}
