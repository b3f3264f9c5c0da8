/// <summary>
/// State of a purchase, from none and waiting to a final result.
/// </summary>
public enum purchase_result_enum
{
	none,
	waiting,
	success,
	failed,
	cancelled,
}
