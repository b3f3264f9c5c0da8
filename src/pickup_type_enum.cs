/// <summary>
/// Kinds of pickups, covering health, currency, boosts and challenges.
/// </summary>
public enum pickup_type_enum
{
	health,
	shield,
	money,
	ultralink,
	tutorial,
	flight,
	bonus_coin,
	double_coin,
	double_bonus_coin,
	daily_challenge,
}
