using UnityEngine;

/// <summary>
/// One value per hero, in the order of PlayerPrefsController.heroeLvl; None is an empty slot.
/// </summary>
public enum HeroType
{
	None = -1,
	Hero0,
	Hero1,
	Hero2,
	Hero3,
	Hero4,
	Hero5,
	Hero6
}

/// <summary>
/// A hero's stats, growing by a fixed amount per level, and the gem price of its upgrades.
/// </summary>
[CreateAssetMenu(fileName = "HeroUnitData", menuName = "Units/HeroUnitData")]
public class HeroUnitData : ScriptableObject
{
	public HeroType heroType;
	public string unitName;
	public string powerDescription;
	public bool rangedHero;
	public int levelCap = 10;

	public float health = 100f, healthPerLevel = 20f;
	public float attack = 10f, attackPerLevel = 2f;
	public float rangedAttack = 8f, rangedAttackPerLevel = 2f;
	public float defence = 5f, defencePerLevel = 1f;
	public int upgradePrice = 20, upgradePricePerLevel = 10;

	public int heroIndex { get { return (int)heroType; } }

	public int currentLevel { get { return PlayerPrefsController.heroeLvl[heroIndex]; } }

	public bool maxLevel { get { return currentLevel >= levelCap; } }

	/// <summary>
	/// The price of the next level, from the current one.
	/// </summary>
	public int GetHeroUpgradePrice()
	{
		return upgradePrice + upgradePricePerLevel * currentLevel;
	}

	public float GetHeroHealth() { return GetHeroHealth(currentLevel); }
	public float GetHeroHealth(int level) { return AtLevel(health, healthPerLevel, level); }
	public float GetHeroAttack() { return GetHeroAttack(currentLevel); }
	public float GetHeroAttack(int level) { return AtLevel(attack, attackPerLevel, level); }
	public float GetHeroRangedAttack() { return GetHeroRangedAttack(currentLevel); }
	public float GetHeroRangedAttack(int level) { return AtLevel(rangedAttack, rangedAttackPerLevel, level); }
	public float GetHeroDefence() { return GetHeroDefence(currentLevel); }
	public float GetHeroDefence(int level) { return AtLevel(defence, defencePerLevel, level); }

	/// <summary>
	/// The base value is level 1's.
	/// </summary>
	private static float AtLevel(float baseValue, float perLevel, int level)
	{
		return baseValue + perLevel * (level - 1);
	}
}
