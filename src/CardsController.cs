using UnityEngine;

/// <summary>
/// Draws the cards that chests give and knows their prefabs.
/// </summary>
public class CardsController : MonoBehaviour
{
	public class CardBase
	{
		public CardGrade CardGrade;
		public CardEffect CardEffect;

		public CardBase(CardGrade cardGrade, CardEffect cardEffect)
		{
			CardGrade = cardGrade;
			CardEffect = cardEffect;
		}
	}

	private const string CARD_PATH = "Cards/Card_";

	void Awake()
	{
		StationInjector.the.SetObject<CardsController>(this);
	}

	/// <summary>
	/// The card has the chest's grade and a random effect.
	/// </summary>
	public CardBase DrawCard(ChestGrade chestGrade)
	{
		int effectCount = System.Enum.GetValues(typeof(CardEffect)).Length;
		return new CardBase((CardGrade)(int)chestGrade, (CardEffect)Random.Range(0, effectCount));
	}

	/// <summary>
	/// One prefab per grade; CardUI.Initialize shows the effect.
	/// </summary>
	public string GetCardPath(CardEffect cardEffect, CardGrade cardGrade)
	{
		return CARD_PATH + cardGrade;
	}
}
