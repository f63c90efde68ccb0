/// <summary>
/// Shared analytics values: gem (hard currency) amounts are reported as ranges.
/// </summary>
public static class AnaliticConstants
{
	private static readonly int[] hardRanges = { 10, 50, 100, 500, 1000 };

	/// <summary>
	/// For example 5 gives "0-10", 30 gives "11-50" and 2000 gives "+1000".
	/// </summary>
	public static string GetRangeHard(int amount)
	{
		int low = 0;
		foreach (int high in hardRanges)
		{
			if (amount <= high)
			{
				return low + "-" + high;
			}
			low = high + 1;
		}
		return "+" + hardRanges[hardRanges.Length - 1];
	}

	public static void SendSpendHardAnalitic(string source, int amount)
	{
		StationInjector.the.InjectInstance<StationEngineFirebase>().SendCustomAnalitic("spendHard", new string[] { "hardSpendSource", "currentWave", "amountRangeHard" }, new string[] { source, PlayerPrefsController.playerWave.ToString(), GetRangeHard(amount) });
	}
}
