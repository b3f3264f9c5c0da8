/// <summary>
/// Categories of special ultralink that can be granted.
/// </summary>
public enum special_ultralink_type_enum
{
	slidekick,
	currency,
	shield,
	robro,
}
