/// <summary>
/// Modes of the combat UI, including a separate strength initialization step.
/// </summary>
public enum combat_UI_mode_enum
{
	none,
	normal,
	strength_init,
	strength,
}
