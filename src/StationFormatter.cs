using System.Globalization;

public static class StationFormatter
{
	/// <summary>
	/// A .NET custom number format, e.g. "###"; zero, which "###" would leave empty, shows as "0".
	/// </summary>
	public static string FormatNumber(float number, string format)
	{
		string text = number.ToString(format, CultureInfo.InvariantCulture);
		return text.Length == 0 ? "0" : text;
	}
}
