/// <summary>
/// What a tutorial element points at and what ends it.
/// </summary>
public enum tutorial_element_type_enum
{
	button,
	pickup,
	pulse,
	turborang,
	dialogue_only,
	ui_button,
	hack
}
