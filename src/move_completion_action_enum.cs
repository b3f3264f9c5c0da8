/// <summary>
/// What a mover does once its movement has completed.
/// </summary>
public enum move_completion_action_enum
{
	none,
	stop,
	disable,
	enable,
	move,
	animate_target,
}
