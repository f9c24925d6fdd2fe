/// <summary>
/// Cast to int for SEPlay; xxxx is 0.
/// </summary>
public enum SEType
{
	xxxx,
}
