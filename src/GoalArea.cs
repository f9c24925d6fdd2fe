/*
 * Reports this trigger's object name to the game controller whenever a Ball-tagged collider enters
 * it.
 */
using UnityEngine;

public class GoalArea : MonoBehaviour {



	void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.tag == "Ball") {
			SingletonMono<GameSceneController>.instance.OnGoalAreaCollision (this.gameObject.name);
		}
	}
}
