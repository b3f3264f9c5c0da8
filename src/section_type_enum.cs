/// <summary>
/// Whether a mission section is a rush section or a combat section.
/// </summary>
public enum section_type_enum
{
	rush,
	combat,
}
