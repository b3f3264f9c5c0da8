/// <summary>
/// Result of the steel minigame, where perfect ranks above a plain win.
/// </summary>
public enum steel_minigame_result_enum
{
	lose,
	win,
	perfect,
}
