/// <summary>
/// The screens of the world; fast speed applies only outside Castle, Attack and Defend.
/// </summary>
public enum WorldScreen
{
	Castle,
	Attack,
	Defend,
	Battle,
	Map
}

/// <summary>
/// Three cards of one grade fuse into one card of the next.
/// </summary>
public enum CardGrade
{
	Common,
	Rare,
	Epic,
	Legendary
}

public enum CardEffect
{
	Attack,
	Defence,
	Health,
	Gold
}

/// <summary>
/// A chest of grade i draws cards of CardGrade i.
/// </summary>
public enum ChestGrade
{
	Common,
	Rare,
	Epic
}

public enum CardUnlock
{
	Hero,
	Mercenary
}

/// <summary>
/// Values start at 1: (int)faction - 1 indexes the flag sprites.
/// </summary>
public enum Faction
{
	North = 1,
	South,
	East,
	West
}

public enum AdModel
{
	Android,
	IOS
}

public enum UnitType
{
	Swordsman,
	Spearman,
	Archer,
	Horseman
}

public enum TowerAmmoType
{
	Arrow,
	FireArrow
}

public enum CatapultAmmoType
{
	Stone,
	FireStone
}
