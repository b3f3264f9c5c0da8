/// <summary>
/// Turbo moves. The values index globals.turbo_fill, as tutorial_element_behavior shows.
/// </summary>
public enum turbo_move_enum
{
	pulse,
	team,
	turborang,
}
