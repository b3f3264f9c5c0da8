/// <summary>
/// Lifecycle of a mission section, from waiting through win or lose to loading.
/// </summary>
public enum section_state_enum
{
	waiting,
	start,
	running,
	paused,
	win,
	lose,
	loading_next
}
