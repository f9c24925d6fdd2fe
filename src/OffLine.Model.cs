/// <summary>
/// ユーザー
/// </summary>
public class User
{
    /// <summary>
    /// A new user always starts with zero points.
    /// </summary>
    public User()
    {
        Point = 0;
    }

	/// <summary>
	/// MegaPoint.
	/// </summary>
	public int Point{ get; set; }
	
}
