/// <summary>
/// Action states of max in combat. tutorial_element_behavior checks for throwing_turborang.
/// </summary>
public enum max_combat_state_enum
{
	idle,
	moving,
	aiming_turborang,
	throwing_turborang,
	blasting,
	pulse,
	hurt,
	grappling,
	dying,
	frozen,
}
