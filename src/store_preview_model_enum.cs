/// <summary>
/// Which model the store preview shows, with none last.
/// </summary>
public enum store_preview_model_enum
{
	max,
	flight,
	strength,
	hack,
	turborang,
	health,
	shield,
	pulse,
	turbo_gauges,
	health_meter,
	coin_doubler,
	repair,
	none,
}
