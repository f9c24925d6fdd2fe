using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game scene's controller: holds the match (stage data, both users, the balls) and moves
/// between the five state views, one shown at a time.
/// </summary>
public class GameSceneController : SingletonMono<GameSceneController> {

	public enum GameState {
		Init,
		Ready,
		Play,
		Judge,
		End,
	}

	/// <summary>One view object per GameState, in the enum's order; each holds its IGameStateView.</summary>
	[SerializeField]
	GameObject[] stateViews;
	[SerializeField]
	UILabel playerPointLabel;
	[SerializeField]
	UILabel enemyPointLabel;
	[SerializeField]
	UILabel curveLabel;

	public GameState nowGameState;
	public StageData stageData;
	public bool isDebugMode;
	public User Player;
	public User Enemy;
	public List<GameObject> balls;

	void Start () {
		SetGameState (GameState.Init);
	}

	void Update () {
		stateViews [(int)nowGameState].GetComponent<IGameStateView> ().GameUpdate ();
	}

	/// <summary>
	/// Hides the current state's view, then shows the new one and calls its Init with param. Init
	/// may move on to another state at once.
	/// </summary>
	public void SetGameState (GameState state, object param = null) {
		stateViews [(int)nowGameState].SetActive (false);
		nowGameState = state;
		stateViews [(int)state].SetActive (true);
		stateViews [(int)state].GetComponent<IGameStateView> ().Init (param);
	}

	public void RefreshHeaderPoint () {
		playerPointLabel.text = Player.Point.ToString ();
		enemyPointLabel.text = Enemy.Point.ToString ();
	}

	/// <summary>Shows the text on the curve label for a second.</summary>
	public void ShowCurveText (string text) {
		curveLabel.text = text;
		curveLabel.gameObject.SetActive (true);
		SingletonMono<CoroutineUtil>.instance.CallWaitForSeconds (1, () => {
			if (curveLabel != null && curveLabel.text == text) {
				curveLabel.gameObject.SetActive (false);
			}
		});
	}

	/// <summary>A ball in a goal area ends the rally: during Play, Judge gets the area's name.</summary>
	public void OnGoalAreaCollision (string areaName) {
		if (nowGameState == GameState.Play) {
			SetGameState (GameState.Judge, areaName);
		}
	}
}
