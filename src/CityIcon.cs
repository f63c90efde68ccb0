using UnityEngine;

/// <summary>
/// A colony on the map.
/// </summary>
public class CityIcon : MonoBehaviour
{
	public Faction cityFaction = Faction.North;
	/// <summary>
	/// Index in PlayerPrefsController.CitiesStars.
	/// </summary>
	public int CityIndex;
}
