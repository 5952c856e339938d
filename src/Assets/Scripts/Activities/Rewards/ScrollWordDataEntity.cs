/// <summary>
/// Last refresh time, kept as a formatted string, and the plays still available.
/// </summary>
public class ScrollWordDataEntity
{
	public string lastRefreshDate;
	public int nowCount;
}
