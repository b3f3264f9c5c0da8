/// <summary>
/// Stages of a touchable pickup, from registered through warning to expired.
/// </summary>
public enum touchable_pickup_state_enum
{
	none,
	registered,
	warning,
	expired,
}
