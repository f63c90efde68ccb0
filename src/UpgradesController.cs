using UnityEngine;

/// <summary>
/// Builds the castle from the saved state: the tavern building and the heroes in their slots.
/// </summary>
public class UpgradesController : MonoBehaviour
{
	public StationSignal onHeroesSetted = new StationSignal();

	public GameObject tavernBuilding;

	/// <summary>
	/// The heroes standing in the castle, one per slot, as last set.
	/// </summary>
	public HeroType[] castleHeroes = new HeroType[0];

	void Awake()
	{
		StationInjector.the.SetObject<UpgradesController>(this);
	}

	void Start()
	{
		TrySetTavern();
	}

	public void SetInitialStructure(bool withHeroes)
	{
		TrySetTavern();
		if (withHeroes)
		{
			SetHeroes();
		}
	}

	/// <summary>
	/// The tavern stands while its quests are open: from its wall level until the last weekly.
	/// </summary>
	public void TrySetTavern()
	{
		TavernController tavernController = StationInjector.the.InjectInstance<TavernController>();
		if (tavernBuilding != null && tavernController != null)
		{
			tavernBuilding.SetActive(tavernController.CheckCondition());
		}
	}

	public void SetHeroes()
	{
		castleHeroes = (HeroType[])PlayerPrefsController.heroeSelected.Clone();
		onHeroesSetted.Dispatch();
	}
}
