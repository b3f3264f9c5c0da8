/// <summary>
/// Identifies which character speaks a line of dialogue.
/// </summary>
public enum dialogue_speaker_enum
{
	steel,
	max,
	berto,
	forge,
	jefferson,
	kat,
	dredd,
	f_elem,
	e_elem,
	w_elem,
	a_elem,
	turborang
}
