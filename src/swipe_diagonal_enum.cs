/// <summary>
/// Diagonal swipe directions, with none meaning no diagonal.
/// </summary>
public enum swipe_diagonal_enum
{
	none,
	up_left,
	up_right,
	down_right,
	down_left,
}
