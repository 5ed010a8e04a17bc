/// <summary>
/// Two directions, Horizontal and Vertical; Horizontal is the default 0.
/// </summary>
public enum GgradientType
{
	Horizontal,
	Vertical
}
