/// <summary>
/// Kinds of path a bullet can follow, from straight to homing.
/// </summary>
public enum bullet_trajectory_enum
{
	straight,
	arc,
	vertical,
	ground,
	homing,
	homing_wait,
	suck,
}
