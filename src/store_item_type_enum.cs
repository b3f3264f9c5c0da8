/// <summary>
/// Items sold in the store, both consumables and upgrades.
/// </summary>
public enum store_item_type_enum
{
	consumable_health,
	consumable_shield,
	consumable_continue,
	coin_doubler,
	suit_repair,
	turbo_flight,
	turbo_strength,
	steel_hack,
	turborang,
	turbo_pulse,
	max_health,
	defense,
}
