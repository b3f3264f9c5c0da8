/// <summary>
/// Hazard layout: jump, run or slide, each in the left, center or right lane.
/// </summary>
public enum rush_hazard_position_enum
{
	jump_left,
	jump_center,
	jump_right,
	run_left,
	run_center,
	run_right,
	slide_left,
	slide_center,
	slide_right,
}
