/*
 * Prepares a rally. Init replaces the previous balls with ball_count new ones under the
 * Balls-tagged UIGrid, and the start button launches them and moves to the Play state.
 */
using UnityEngine;

public class GameStateViewReady : MonoBehaviour, IGameStateView {

	GameSceneController game ;

	public void Init (object param)
	{
		game = SingletonMono<GameSceneController>.instance;

		// Balls from the previous rally are destroyed before new ones are spawned, and taken out
		// of the grid at once, since Destroy only takes effect at the end of the frame.
		if (game.balls != null && game.balls.Count != 0) {
			for (int i = 0; i < game.balls.Count; i++) {
				game.balls [i].transform.parent = null;
				Destroy (game.balls [i]);
			}
		}

		// Init must run before Shot, which reads this list and expects at least one ball.
		game.balls = new System.Collections.Generic.List<GameObject> (game.stageData.ball_count);
		Transform ballsParent = GameObject.FindWithTag ("Balls").transform;
		UIGrid grid = ballsParent.GetComponent<UIGrid> ();

		for (int i = 0; i < game.stageData.ball_count; i++) {
			
			GameObject ball = Instantiate(Resources.Load("Prefab/Object/Ball")) as GameObject;
			ball.transform.parent = ballsParent;
			ball.transform.localPosition = new Vector3 (1 * i, 0, -20);
			ball.transform.localScale = Vector3.one;
			ball.GetComponent<Ball> ().Init ();

			game.balls.Add (ball);
		}

		// Reposition runs after every ball is parented, so the grid lays them all out in one pass.
		grid.repositionNow = true;
		grid.Reposition ();

	}
	
	public void GameUpdate ()
	{
		
	}

	/// <summary>
	/// Launches up to three balls one second apart, each with forward force ball_speed * 1000.
	/// Balls past the third are not launched.
	/// </summary>
	public void Shot()
	{
		SingletonMono<SoundManager>.instance.SEPlay (SoundManager.SE.ATARI);
		game.balls [0].GetComponent<Rigidbody> ().AddForce (Vector3.forward * game.stageData.ball_speed * 1000);

		if (game.balls.Count > 1) {
			SingletonMono<CoroutineUtil>.instance.CallWaitForSeconds (1, () => {
				SingletonMono<SoundManager>.instance.SEPlay (SoundManager.SE.ATARI);
				game.balls [1].GetComponent<Rigidbody> ().AddForce (Vector3.forward * game.stageData.ball_speed * 1000);
			});
		}

		if (game.balls.Count > 2) {
			SingletonMono<CoroutineUtil>.instance.CallWaitForSeconds (2, () => {
				SingletonMono<SoundManager>.instance.SEPlay (SoundManager.SE.ATARI);
				game.balls [2].GetComponent<Rigidbody> ().AddForce (Vector3.forward * game.stageData.ball_speed * 1000);
			});
		}
	}

	public void OnStartButton()
	{
		Shot ();

		game.SetGameState (GameSceneController.GameState.Play);
	}
}
