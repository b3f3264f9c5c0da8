/// <summary>
/// Final outcome of a mission, either victory or defeat.
/// </summary>
public enum mission_result_enum
{
	victory,
	defeat,
}
