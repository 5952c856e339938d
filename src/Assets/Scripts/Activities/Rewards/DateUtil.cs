/*
 * Converts times to and from one fixed invariant-culture text format.
 */
using System;
using System.Globalization;
public static class DateUtil
{
	private const string DATE_FORMAT = "yyyy-MM-dd HH:mm:ss";
	public static string FormateDateTime(DateTime time)
	{
		return time.ToString(DATE_FORMAT, CultureInfo.InvariantCulture);
	}
	public static DateTime ParseDateTimeOrNow(string text)
	{
		DateTime result;
		if (DateTime.TryParseExact(text, DATE_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
		{
			return result;
		}
		// Null text, or text that does not match the format exactly, gives the current local time.
		return DateTime.Now;
	}
}
