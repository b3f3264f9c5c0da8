/// <summary>
/// Result of a strength challenge: none, win or lose.
/// </summary>
public enum strength_challenge_result_enum
{
	none,
	win,
	lose,
}
