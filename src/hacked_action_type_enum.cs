/// <summary>
/// Actions triggered by hacking a point.
/// </summary>
public enum hacked_action_type_enum
{
	kill_enemy,
	enable,
	disable,
	trigger_activate,
	trigger_deactivate,
	spawn_pickup,
}
