/// <summary>
/// Special behaviors an enemy may carry. Values are sequential, not bit flags.
/// </summary>
public enum enemy_special_attribute_enum
{
	turborang_proof,
	leave_corpse,
	boss,
	clear_enemies_on_death,
	strength_kill_only,
	is_obstruction,
	clear_spawn_list_on_death,
	self_starter,
	pulse_proof,
	lock_rotation,
}
