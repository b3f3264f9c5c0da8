/// <summary>
/// Steps of the tutorial.
/// </summary>
public enum tutorial_step_enum
{
	rush,
	combat_basic,
	turbo_moves,
	flight,
	grapple,
	hack,
	results,
	purchase,
	health,
	shield,
	ultralink,
}
