/// <summary>
/// Combat mode of max, either normal or strength.
/// </summary>
public enum max_combat_mode_enum
{
	normal,
	strength,
}
