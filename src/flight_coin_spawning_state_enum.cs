/// <summary>
/// Phases of coin spawning during flight, with none and disabled.
/// </summary>
public enum flight_coin_spawning_state_enum
{
	none,
	queuing,
	spawning,
	disabled,
}
