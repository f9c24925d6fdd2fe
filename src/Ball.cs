/*
 * Moves the ball in a rally between the Player and Enemy rackets. Init must run before the first
 * physics step, because it caches the rigidbody, the UI root, the camera and the speed range taken
 * from stage data. Each FixedUpdate freezes the ball outside the Play state; otherwise it adds any
 * pending curve force and clamps velocity by whose turn it is. Leaving a Player collider sets the
 * player's turn, may trigger a clean hit, and 0.1 s later turns the racket's movement into a curve
 * force. Leaving an Enemy collider sets the enemy's turn, undoes a clean hit and redraws the
 * stage's random values.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
    public enum TurnType
    {
        NONE,
        PLAYER,
        ENEMY,
    }

    const float SmallCurveLine = 2.0f;
    const float BigCurveLine = 5.0f;

    Rigidbody _rigidbody;
    GameObject NGUIRootUI;
    Camera StageCamera;
    Vector3 _curveVector;
    float _minSpeed;
    float _maxSpeed;
    bool isCleanHit;
    TurnType ballTurn;
    float _cleanHitPow = 1.7f;

    public void Init()
	{
		this._rigidbody = this.gameObject.GetComponent<Rigidbody>();
        NGUIRootUI = GameObject.Find("NGUIRootUI");
		StageCamera = GameObject.FindGameObjectWithTag("StageCamera").GetComponent<Camera>();

		// The speed range comes from stage data: a ball_speed of 0.5 gives a _minSpeed of 10 and a
		// _maxSpeed of 17.
		this._minSpeed = SingletonMono<GameSceneController>.instance.stageData.ball_speed * 10f * 2;
		this._maxSpeed = this._minSpeed *  this._cleanHitPow;
	}

	void FixedUpdate()
	{
		if (SingletonMono<GameSceneController>.instance.nowGameState != GameSceneController.GameState.Play) 
		{
			// Zeroing the velocity on every step holds the ball still, and curve force and
			// clamping are skipped until play resumes.
			_rigidbody.velocity = Vector3.zero;
			return;
		}

		//罫線効果
		if( _curveVector != Vector3.zero){
			// This uses the default Force mode and is applied on every physics step until a
			// collision clears _curveVector.
			_rigidbody.AddForce( _curveVector );
		}
		
		SpeedLimit();
	}

	/// <summary>
	/// スピードのリミット
	/// </summary>
    void SpeedLimit()
	{
		// With _minSpeed 10 and _maxSpeed 17, the player's turn keeps z between 10 and 17, so the
		// ball always moves toward positive z, and keeps x and y between about -3.33 and 5.67.
		// While the turn is NONE, no clamp is applied.
		if (this.ballTurn == TurnType.PLAYER) {
			this._rigidbody.velocity = new Vector3 (
				Mathf.Clamp (this._rigidbody.velocity.x, this._minSpeed * (-1f / 3f), this._maxSpeed / 3f),
				Mathf.Clamp (this._rigidbody.velocity.y, this._minSpeed * (-1f / 3f), this._maxSpeed / 3f),
				Mathf.Clamp (this._rigidbody.velocity.z, this._minSpeed,  this._maxSpeed)
			);
		}
		else if (this.ballTurn == TurnType.ENEMY)
		{
			// The enemy's turn lets z range from -_minSpeed to _maxSpeed, for example from -10 to
			// 17.
			this._rigidbody.velocity = new Vector3 (
				Mathf.Clamp (this._rigidbody.velocity.x, this._minSpeed * (-1f / 3f), this._maxSpeed / 3f),
				Mathf.Clamp (this._rigidbody.velocity.y, this._minSpeed * (-1f/ 3f), this._maxSpeed / 3f),
				Mathf.Clamp (this._rigidbody.velocity.z, this._minSpeed *(-1f), this._maxSpeed)
			);
		}
	}
    
    /// <summary>
    /// クリーンヒットだったら強めに跳ね返す
    /// </summary>
    void CleanHit( Collision collision )
    {
		Debug.Log("== CleenHit!! ==");
		SingletonMono<SoundManager>.instance.SEPlay(6);
        isCleanHit = true;
		// VelocityChange adds z times 1.7 at once, so a z of 10 becomes 27; the next SpeedLimit
		// call then caps it at _maxSpeed.
		this._rigidbody.AddForce(new Vector3(0, 0, _rigidbody.velocity.z * _cleanHitPow ), ForceMode.VelocityChange);

		var hitEffect = GameObject.Instantiate (Resources.Load<GameObject> ("Prefab/Effect/HitEffect")) as GameObject;
		hitEffect.transform.parent = NGUIRootUI.transform;
		hitEffect.transform.position = collision.gameObject.transform.position;
		hitEffect.transform.localScale = new Vector3 (2, 2, 2);

		SingletonMono<CoroutineUtil>.instance.CallWaitForSeconds (2,()=>
			{
				Destroy(hitEffect);

			});

	}


	private void OnPlayerCollisionExit(Collision collision)
    {
        ballTurn = TurnType.PLAYER;


        // These record the racket's position at the moment the ball leaves it, to compare with its
        // position 0.1 s later.
        var oldX = collision.transform.parent.localPosition.x;
        var oldY = collision.transform.parent.localPosition.y;
		//Cleanhit
		if (collision.transform.tag == "Center") {
			CleanHit (collision);
		}

        SingletonMono<CoroutineUtil>.instance.CallWaitForSeconds(0.1f, () =>
        {

            var racketX = collision.transform.parent.localPosition.x;
            var racketY = collision.transform.parent.localPosition.y;
            // The curve points opposite to the racket's movement: a racket moving +3 in x gives
            // curveV.x of -3, which is over SmallCurveLine but under BigCurveLine, so "Curve！" is
            // shown.
            var curveV = new Vector3(oldX - racketX, oldY - racketY, 0);

            _curveVector = curveV * (1 + SingletonMono<GameSceneController>.instance.stageData.ball_speed) * SingletonMono<GameSceneController>.instance.stageData.curve_rate;

            // This branch is checked first, so a move beyond 5 on either axis shows only the super
            // curve text.
            if (Mathf.Abs(curveV.x) > BigCurveLine || Mathf.Abs(curveV.y) > BigCurveLine)
            {
                Debug.Log("=Super Curve！=");
                SingletonMono<SoundManager>.instance.SEPlay(8);
                SingletonMono<GameSceneController>.instance.ShowCurveText("Super Curve！");

            }else if (Mathf.Abs(curveV.x) > SmallCurveLine || Mathf.Abs(curveV.y) > SmallCurveLine)
            {
                Debug.Log("=Curve=");
                SingletonMono<SoundManager>.instance.SEPlay(8);
                SingletonMono<GameSceneController>.instance.ShowCurveText("Curve！");
            }
		});

    }


    private void OnEnemyCollisionExit(Collision collision)
    {
        ballTurn = TurnType.ENEMY;

        if (isCleanHit)
        {
            // Clearing the flag makes the reset apply once per clean hit.
            isCleanHit = false;
			// Sends the ball back toward the player at the min speed, so a clean hit does not carry
			// into the next rally.
			this._rigidbody.velocity = new Vector3(_rigidbody.velocity.x, _rigidbody.velocity.y, this._minSpeed * (-1f));
        }
		SingletonMono<GameSceneController>.instance.stageData.RandomDataUpdate ();
	}

    void OnCollisionEnter(Collision collision)
    {
        // Any contact drops the pending curve; a 0.1 s callback still pending from a player hit
        // sets it again when it fires.
        _curveVector = Vector3.zero;
    }
    
    void OnCollisionExit(Collision collision)
	{
		// Leaving these two named objects plays no bounce sound; every other object plays clip 1
		// on the ball source.
		if (collision.gameObject.name != "Wall Front Isde" && collision.gameObject.name != "Wall Back Side") {
			SingletonMono<SoundManager>.instance.SEBallPlay (1);
		}
		// This reads the parent of every collider the ball leaves, so each one needs a parent; the
		// parent's name decides between player and enemy handling.
		if (collision.transform.parent.gameObject.name == "Player") {
			OnPlayerCollisionExit(collision);
		} else if (collision.transform.parent.gameObject.name == "Enemy") {
			OnEnemyCollisionExit (collision);
		}
    }

}
