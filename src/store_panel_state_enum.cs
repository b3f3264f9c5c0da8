/// <summary>
/// Which store panel view is showing, or off.
/// </summary>
public enum store_panel_state_enum
{
	off,
	main,
	iap,
}
