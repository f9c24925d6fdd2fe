/*
 * Sets up a match. Init enters debug mode when the persistent pool has a DebugData child, fills
 * the labels, loads the stage data, resets both sides with fresh User objects and starts the BGM.
 * Levels 1 to 3 first show the how-to panel, whose close handler moves to Ready; other levels go
 * to Ready at once.
 */
using UnityEngine;
using System.Collections;

public class GameStateViewInit : MonoBehaviour, IGameStateView
{
	[SerializeField]
	UILabel difficultyLabel;
	[SerializeField]
	UILabel levelLabel;

	GameSceneController game;

	GameObject DebugObject;

    public GameObject howto;

	public void Init (object param)
	{
        
		

		game = SingletonMono<GameSceneController>.instance;

		var debugData = SingletonMono<DontLoadDestroyPool>.instance.transform.FindChild ("DebugData");
		if (debugData != null) {
			DebugObject = debugData.gameObject;
		}

        // Absolute level: difficulty 1, stage 3 gives StageCount + 3. The same value keys the
        // stage JSON in LoadData.
        int level = PlayerPrefs.GetInt(Config.KEY_STAGE_DIFFICULTY) * Config.StageCount + PlayerPrefs.GetInt(Config.KEY_STAGE_SELECT);

		if (DebugObject == null) {

			game.isDebugMode = false;

			var dif = (Config.Difficulty)PlayerPrefs.GetInt (Config.KEY_STAGE_DIFFICULTY);
			difficultyLabel.text = dif.ToString();
			levelLabel.text = level.ToString ();
		} else {
			game.isDebugMode = true;

			difficultyLabel.text = "Debug";
			levelLabel.text = "999";
		}

		LoadData ();

		game.Player = new User ();
		game.Enemy = new User ();
		game.RefreshHeaderPoint ();

		SingletonMono<SoundManager>.instance.BGMPlay (0);
        if (level == 1 || level == 2 || level == 3)
        {
            howto.SetActive(true);
        }
        else
        {
            game.SetGameState(GameSceneController.GameState.Ready);
        }
	}

    private void LoadData()
    {
        Debug.Log("難易度 : " + difficultyLabel.text + "\nレベル : " + levelLabel.text);

        if (!game.isDebugMode) {
            
			TextAsset data = Resources.Load (Config.STAGE_DATA_PATH) as TextAsset;
			JsonNode node = JsonNode.Parse (data.text);

			game.stageData = new StageData ();

			int level = PlayerPrefs.GetInt(Config.KEY_STAGE_DIFFICULTY) * Config.StageCount + PlayerPrefs.GetInt(Config.KEY_STAGE_SELECT);

			// The stage data is the JSON entry whose key is the level number as text;
			// RandomDataUpdate then runs on it.
			game.stageData.SetData (node [level.ToString()].Get<IDictionary> ());

			SingletonMono<GameSceneController>.instance.stageData.RandomDataUpdate ();
        }
		else {
			// Debug mode uses the StageData component on the DebugData object instead of the JSON.
			game.stageData = DebugObject.GetComponent<StageData>();

			Debug.Log (game.stageData.ball_count);
		}
	}
	
	public void GameUpdate ()
	{

	}

	public void OnHowtoClose()
	{
		howto.SetActive (false);
		game.SetGameState (GameSceneController.GameState.Ready);
	}

}
