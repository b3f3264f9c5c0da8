/// <summary>
/// States of a rush mover: idle, moving or deactivated.
/// </summary>
public enum rush_mover_state_enum
{
	idle,
	moving,
	deactivated,
}
