/// <summary>
/// Stages of the obb loader.
/// </summary>
public enum obb_loader_state_enum
{
	initializing,
	fetching,
	loading,
	starting,
}
