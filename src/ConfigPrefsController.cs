/// <summary>
/// The game's settings, as plain values.
/// </summary>
public static class ConfigPrefsController
{
	#region Challenge and tavern
	public static int challengeLives = 3;
	public static int maxAmountOfDailies = 7;
	public static int maxAmountOfWeeklies = 3;
	/// <summary>
	/// Wall levels that unlock the tavern and move its bartender; each applies one level early.
	/// </summary>
	public static int[] tavernWallUnlockCondition = { 5, 10, 15 };
	/// <summary>
	/// Gems for days 1 to 6 of a week; the 7th day gives a hero instead.
	/// </summary>
	public static int[] dailiesGemBaseReward = { 5, 5, 10, 10, 15, 20 };
	public static int dailiesGemMinModifier = 5;
	public static int dailiesGemMaxModifier = 10;
	#endregion

	#region Offers
	public static float offerRatioMin = 20f;
	public static float offerRatioMax = 30f;
	public static int goldMagicNumber = 4;
	public static float gemsToXP = 5f;
	/// <summary>
	/// Gems of each offer of the billing catalogue (StationEngineIAP.offerIDs), by offer index.
	/// </summary>
	public static int[] offerGemsReward = { 100, 250, 600 };
	/// <summary>
	/// Waves between the end of an offer and the next one.
	/// </summary>
	public static int offerWaveFlag = 5;
	public static int offerMinWave = 10;
	public static float offerDuration = 3600f;
	#endregion

	#region Game
	public static float speedNormal = 1f;
	public static float speedFast = 2f;
	public static float generalResetCostPerLevel = 50f;
	/// <summary>
	/// Crystals for defending a colony, by its stars (0 to 3).
	/// </summary>
	public static int[] colonyCrystalsReward = { 10, 20, 30, 40 };
	/// <summary>
	/// Gem price of each store chest; chest i is ChestGrade i.
	/// </summary>
	public static int[] storePriceChest = { 50, 150, 400 };
	public static string[] mercenaryNames = { "Swordsman", "Spearman", "Archer", "Horseman" };
	#endregion

	public static string GetMercenaryName(int index)
	{
		return mercenaryNames[index];
	}
}
