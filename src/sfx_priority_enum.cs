/// <summary>
/// How a newly played sound treats one that is already playing.
/// </summary>
public enum sfx_priority_enum
{
	play_all,
	stop_previous,
	keep_previous,
}
