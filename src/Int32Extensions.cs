/*
 * Formats an int with comma thousands separators whatever the locale, for example 1234567 as
 * "1,234,567".
 */
using System.Globalization;

public static class Int32Extensions
{
	public static string ToStringWithThousands(this int value)
	{
		return value.ToString("#,0", CultureInfo.InvariantCulture);
	}
}
