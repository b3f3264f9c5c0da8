/// <summary>
/// Display states of the combat targeting reticule, including start and blocked.
/// </summary>
public enum combat_reticule_mode_enum
{
	start,
	inactive,
	empty,
	pickup,
	enemy,
	blocked,
}
