/// <summary>
/// Named camera positions that the main menu can move between.
/// </summary>
public enum main_menu_camera_pos_enum
{
	home,
	mission,
	store,
	ultralink_M,
	ultralink_L,
	ultralink_R,
	steel,
	goals,
	about,
	language,
	quit,
}
