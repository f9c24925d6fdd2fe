/// <summary>
/// Background music kinds; the single member xxxx has value 0.
/// </summary>
public enum BGMType
{
	xxxx,
}
