/// <summary>
/// Lifecycle and combat states of an enemy, from queued through dead.
/// </summary>
public enum enemy_state_enum
{
	queued,
	spawning,
	idle,
	attacking,
	stunned,
	hurt,
	grapple_ready,
	grappling,
	dying,
	dead,
	inactive,
	invisible_to_enemies,
}
