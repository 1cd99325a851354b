/// <summary>
/// Holds two day counts for an eating plan; nothing here relates or checks them.
/// </summary>
public class UserEatingPlanStatistics
{
	public int NumberOfDays { get; set; }

	public int NumberOfLoggedDays { get; set; }
}
