/// <summary>
/// The colours of the four catchers, and the bomb.
/// </summary>
public enum Color_Type {
	red,
	green,
	blue,
	yellow,
	bomb
}
