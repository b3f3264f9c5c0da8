/// <summary>
/// Cardinal swipe directions, with none meaning no swipe.
/// </summary>
public enum swipe_direction_enum
{
	none,
	up,
	down,
	left,
	right,
}
