/// <summary>
/// Mode of a rush section, either speed or flight.
/// </summary>
public enum max_rush_mode_enum
{
	speed,
	flight
}
