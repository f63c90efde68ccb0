using System;

public static class StationTimeUtils
{
	/// <summary>
	/// "HH:MM:SS" from milliseconds; hours go past 24 instead of showing days.
	/// </summary>
	public static string GetFormattedTimeAsClock(float milliseconds)
	{
		TimeSpan time = TimeSpan.FromMilliseconds(Math.Max(milliseconds, 0f));
		return string.Format("{0:D2}:{1:D2}:{2:D2}", (int)time.TotalHours, time.Minutes, time.Seconds);
	}
}
