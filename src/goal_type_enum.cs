/// <summary>
/// Kinds of goals set for the player, each tied to an action, pickup or streak.
/// </summary>
public enum goal_type_enum
{
	cactus,
	combat,
	coins,
	friendly_fire,
	bullet_jump,
	turborang,
	health_consumable,
	slide_kick,
	strength_kill,
	coin_streak,
	flight,
	turbo_pulse,
	shield_consumable,
	bullet_slide,
	combat_streak,
	flight_coins,
	hack,
	continue_consumable,
}
