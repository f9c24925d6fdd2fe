/*
 * Moves the player's racket to follow touches during the Play state, converting each touch to a
 * world point at a fixed depth.
 */
using UnityEngine;

public class RacketController : MonoBehaviour {

	private const float PlayerPositionZ = 12.0f;

	[SerializeField]
	private Camera 		TargetCamera;

	[SerializeField]
	private GameObject PlyerRacket;


	// Update is called once per frame
	void Update () {
		if(SingletonMono<GameSceneController>.instance.nowGameState != GameSceneController.GameState.Play 
		   || PlyerRacket == null) return;

		// With several touches, each overwrites the position, so the last one wins.
		foreach(Touch t in Input.touches){
			Vector3 tapPos = t.position;
			tapPos.z = PlayerPositionZ;
			tapPos.y += 100;
			PlyerRacket.transform.position = TargetCamera.ScreenToWorldPoint(tapPos);
		}
	}
}
