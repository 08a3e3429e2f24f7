/// <summary>
/// Declares three spline setting enums: end point mode, orientation mode and wrap mode.
/// </summary>
public enum eEndPointsMode
{
	AUTO,
	AUTOCLOSED,
	EXPLICIT,
}

public enum eOrientationMode
{
	NODE,
	TANGENT,
}

public enum eWrapMode
{
	ONCE,
	LOOP,
}
