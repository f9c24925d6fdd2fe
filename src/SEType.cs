/// <summary>
/// SoundManager.SEPlay has an overload for it; xxxx is 0.
/// </summary>
public enum SEType
{
	xxxx,
}
