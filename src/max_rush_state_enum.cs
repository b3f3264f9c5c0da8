/// <summary>
/// Movement and outcome states of max during a rush section.
/// </summary>
public enum max_rush_state_enum
{
	start,
	running,
	hurt,
	jump_hurt,
	jumping,
	sliding,
	attacking,
	flying,
	transforming,
	victory,
	defeat,
}
