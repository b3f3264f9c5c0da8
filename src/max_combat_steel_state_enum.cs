/// <summary>
/// Placement states of steel during combat, with none last.
/// </summary>
public enum max_combat_steel_state_enum
{
	chest,
	blaster,
	none,
}
