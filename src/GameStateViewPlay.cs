/*
 * Moves the enemy racket during a rally. Each GameUpdate compares every ball with its position
 * from the previous update and steers the racket in x and y, never z, toward approaching balls or
 * back toward home.
 */
using UnityEngine;

public class GameStateViewPlay : MonoBehaviour, IGameStateView {

	[SerializeField]
	GameObject EnemyRackert;

	[SerializeField]
	GameObject BallsGameObject;

	GameSceneController game;

	Ball[] Balls;
	Vector3[] PrevPosition;

	readonly Vector3 HomePosition = new Vector3(0, 10, 30);

	public void Init (object param)
	{
		game = SingletonMono<GameSceneController>.instance;

		Balls = BallsGameObject.GetComponentsInChildren<Ball> ();
		PrevPosition = new Vector3[Balls.Length];
		PositionRecord ();
	}

	public void GameUpdate ()
	{
		bool overlapBalls = false;
		for (int i = 0; i < Balls.Length; i++) {
			Vector3 diff = Balls[i].transform.position - PrevPosition [i];

			// A ball counts when its z rose since the last update and it is within 50 *
			// enemy_reflexes (100 units at 2). Each such ball moves the racket one enemy_speed
			// step toward it.
			if (diff.z > 0) {
				float distance = Vector3.Distance (Balls [i].transform.position, EnemyRackert.transform.position);
				if (distance < 50 * game.stageData.enemy_reflexes) {
					diff = Balls [i].transform.position - EnemyRackert.transform.position;
					diff.Normalize ();
					EnemyRackert.transform.position = new Vector3 (EnemyRackert.transform.position.x + diff.x * game.stageData.enemy_speed, EnemyRackert.transform.position.y + diff.y * game.stageData.enemy_speed, EnemyRackert.transform.position.z);

					overlapBalls = true;
				}
			}
		}

		// When no ball counts, the racket steps toward HomePosition instead.
		if (overlapBalls == false) {
			Vector3 diff = HomePosition - EnemyRackert.transform.position;
			diff.Normalize ();
			EnemyRackert.transform.position = new Vector3 (EnemyRackert.transform.position.x + diff.x * game.stageData.enemy_speed, EnemyRackert.transform.position.y + diff.y * game.stageData.enemy_speed, EnemyRackert.transform.position.z);
		}

		PositionRecord ();
	}

	void PositionRecord()
	{
		for (int i = 0; i < Balls.Length; i++) {
			PrevPosition [i] = Balls [i].transform.position;
		}
	}
}
