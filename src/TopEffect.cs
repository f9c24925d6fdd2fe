using UnityEngine;

public class TopEffect : MonoBehaviour
{
	private float _width = 0;
	private float _height = 0 ;

	private Rigidbody2D _rigidbody2D;
	public Rigidbody2D RigidBody { get { return _rigidbody2D ?? (_rigidbody2D = gameObject.GetComponent<Rigidbody2D> ()); } }

	public float X 
	{  
		get { return this.transform.position.x; }
		set 
		{ 
			var temp = this.transform.position; 
			temp.x = value; 
			this.transform.position = temp; 
		} 
	}
	public float Y 
	{ 
		get { return this.transform.position.y; } 
		set 
		{ 
			var temp = this.transform.position; 
			temp.y = value; 
			this.transform.position = temp; 
		} 
	}
	public float VX 
	{ 
		get { return RigidBody.velocity.x;	}
		set { var temp = RigidBody.velocity; temp.x = value;RigidBody.velocity = temp; }
	}
	public float VY 
	{ 
		get { return RigidBody.velocity.y;	}
		set { var temp = RigidBody.velocity; temp.y = value;RigidBody.velocity = temp; }
	}

	// Use this for initialization
	void Start ()
	{
		// 角度
		float direction = Random.Range (0, 359);
		// 速さ
		float speed = Random.Range (1, 3) / 10f;

		SetVelocity (direction, speed);        
	}
	
	// Update is called once per frame
	void Update ()
	{
		Vector2 min = GetWorldMin ();
		Vector2 max = GetWorldMax ();
		if (X < min.x || max.x < X) {
			VX *= -1;
			ClampScreen ();
		}
		// The lower bounce line is min.y / 4; ClampScreen sets the object back on it.
		if (Y < min.y / 4f || max.y < Y) {
			VY *= -1;
			ClampScreen ();
		}
	}

	/// <summary>
	/// 方向と速さから速度を設定
	/// </summary>
	/// <param name="direction">Direction.</param>
	/// <param name="speed">Speed.</param>
	public void SetVelocity (float direction, float speed)
	{
		Vector2 velocity;
		velocity.x = CosEx (direction) * speed;
		velocity.y = SinEx (direction) * speed;

		RigidBody.velocity = velocity;
	}

	/// <summary>
	/// 画面の表示領域の左下座標を取得
	/// WorldPoint(上下右差の絶対値) = ViewPoint(上下左右) x 画面のスケール
	/// </summary>
	/// <returns>The world minimum.</returns>
	public Vector2 GetWorldMin (bool noMargin = false)
	{
		Vector2 worldMin = Camera.main.ViewportToWorldPoint (Vector2.zero);
		if (noMargin) {
			return worldMin;
		}
		worldMin.x += _width;
		worldMin.y += _height;
		return worldMin;
	}

	/// <summary>
	/// 画面の表示領域右上座標を取得
	/// WorldPoint(上下右差の絶対値) = ViewPoint(上下左右) x 画面のスケール
	/// </summary>
	/// <returns>The world max.</returns>
	public Vector2 GetWorldMax (bool noMargin = false)
	{
		Vector2 worldMax = Camera.main.ViewportToWorldPoint (Vector2.one);
		if (noMargin) {
			return worldMax;
		}
		worldMax.x -= _width;
		worldMax.y -= _height;
		return worldMax;
	}

	/// <summary>
	/// 画面外の場合には補正する
	/// </summary>
	public void ClampScreen ()
	{
		Vector2 min = GetWorldMin ();
		Vector2 max = GetWorldMax ();

		Vector2 trans = transform.position;
		trans.x = Mathf.Clamp (trans.x, min.x, max.x);
		trans.y = Mathf.Clamp (trans.y, min.y / 4f, max.y);

		transform.position = trans;   
	}

	/// <summary>
	/// Cos値の算出
	/// </summary>
	/// <returns>The ex.</returns>
	/// <param name="Deg">Deg.</param>
	public static float CosEx (float Deg)
	{
		// This converts degrees to radians by multiplying by pi / 180.
		return Mathf.Cos (Mathf.Deg2Rad * Deg);
	}

	/// <summary>
	/// Sin値の算出
	/// </summary>
	/// <returns>The ex.</returns>
	/// <param name="Deg">Deg.</param>
	public static float SinEx (float Deg)
	{
		return Mathf.Sin (Mathf.Deg2Rad * Deg);   
	}

	/// <summary>
	/// キーボードの入力を取得
	/// axisRawはClampがかからない値、
	/// axisはClampがかかっている値
	/// </summary>
	/// <returns>The input vector.</returns>
	public static Vector2 GetInputVector ()
	{
		// Normalizing keeps diagonals at length 1 instead of about 1.41. No input stays a zero
		// vector.
		float x = Input.GetAxisRaw ("Horizontal");
		float y = Input.GetAxisRaw ("Vertical");
		//正規化してある
		return new Vector2 (x, y).normalized;
	}
}
