/*
 * Scores a rally. Init gives a point to the player when param is "EnemyArea" and to the enemy for
 * any other string, then updates the stars and the header and counts rallies for the full-screen
 * ad. OnWindoeTap ends the match at 2 points or returns to Ready.
 */
using UnityEngine;

public class GameStateViewJudge : MonoBehaviour, IGameStateView {

	[SerializeField]
	GameObject PointGetPlyer;
	[SerializeField]
	GameObject PointGetEnemy;
	[SerializeField]
	UISprite[] PlayerPoint;

	GameSceneController game;

	public void Init (object param)
	{
		game = SingletonMono<GameSceneController>.instance;

		PointGetPlyer.SetActive (false);
		PointGetEnemy.SetActive (false);

		if (param != null)
		{
			string paramStr = (string)param;

			if (paramStr == "EnemyArea") {
				Debug.Log ("味方ポイント追加");
                SingletonMono<SoundManager>.instance.SEPlay(SoundManager.SE.GETPOINT);

				game.Player.Point ++;
				PointGetPlyer.SetActive (true);
				int i = 1;
				// Star i, counting from 1, is on while i <= Player.Point; one point with two
				// sprites lights only the first.
				foreach (UISprite spr in PlayerPoint) {
					spr.ChangeSprite (i <= game.Player.Point ? "star_on" : "star_off");
					i++;
				}
			} else {
				Debug.Log ("敵ポイント追加");
                SingletonMono<SoundManager>.instance.SEPlay(SoundManager.SE.GETPOINT_ENEMY);

				game.Enemy.Point ++;
				PointGetEnemy.SetActive (true);
			}

			game.RefreshHeaderPoint ();
		}

		// Only while neither side has 2 points: a persisted counter grows, and every third call
		// (3, 6, 9 and so on) shows the big ad after 1 second. The counter grows even when param
		// is null.
		if (game.Player.Point < 2 && game.Enemy.Point < 2) {
            //スコア３回ごとに全画面広告表示
            PlayerPrefs.SetInt("BigBannerJudgeCount", PlayerPrefs.GetInt("BigBannerJudgeCount") + 1);
            PlayerPrefs.Save();
            int count = PlayerPrefs.GetInt("BigBannerJudgeCount");
            if (count % 3 == 0 && count != 0) {
                SingletonMono<CoroutineUtil>.instance.CallWaitForSeconds(1, () => {
                    SingletonMono<BigAdController>.instance.Show();
                });
            }
		}
	}
	
	public void GameUpdate ()
	{
		
	}

	public void OnWindoeTap()
	{
		// The player check runs first. In debug mode, the pool is destroyed and scene 2 is loaded
		// instead of the End state.
		if (game.Player.Point >= 2) {
            if (SingletonMono<GameSceneController>.instance.isDebugMode) {
				Destroy (SingletonMono<DontLoadDestroyPool>.instance.gameObject);
                Application.LoadLevel(2);
                return;
            }
            game.SetGameState (GameSceneController.GameState.End, true);

		} else if (game.Enemy.Point >= 2) {
            if (SingletonMono<GameSceneController>.instance.isDebugMode) {
				Destroy (SingletonMono<DontLoadDestroyPool>.instance.gameObject);
                Application.LoadLevel(2);
                return;
            }
            game.SetGameState (GameSceneController.GameState.End, false);
		} else {
			game.SetGameState (GameSceneController.GameState.Ready);
		}
	}
}
