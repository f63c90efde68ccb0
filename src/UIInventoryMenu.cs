using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's cards; three of one effect and grade fuse into one of the next grade.
/// </summary>
public class UIInventoryMenu : MonoBehaviour
{
	private const string MIX_PATH = "Canvas/Cards/CanvasCardsMix";

	private CardEffect mixEffect;
	private CardGrade mixGrade;

	/// <summary>
	/// Starts fusing the saved card at cardIndex with two more of its effect and grade, when the
	/// player has them and the grade is not the last one.
	/// </summary>
	public void ButtonMixCards(int cardIndex)
	{
		if (cardIndex < 0 || cardIndex >= PlayerPrefsController.cardGradeArray.Count)
		{
			return;
		}
		mixEffect = PlayerPrefsController.cardEffectArray[cardIndex];
		mixGrade = PlayerPrefsController.cardGradeArray[cardIndex];
		if (!System.Enum.IsDefined(typeof(CardGrade), mixGrade + 1) || FindMixCards().Count < 3)
		{
			return;
		}

		GameObject mixObject = Instantiate(Resources.Load<GameObject>(MIX_PATH));
		mixObject.GetComponent<CardsMixAnimation>().Initialize(this, mixEffect, mixGrade);
	}

	/// <summary>
	/// Called when the mix animation ends: three of the mixed cards become one of the next grade.
	/// </summary>
	public void FusedCard()
	{
		List<int> cards = FindMixCards();
		if (cards.Count < 3)
		{
			return;
		}
		for (int i = 2; i >= 0; i--)
		{
			PlayerPrefsController.cardGradeArray.RemoveAt(cards[i]);
			PlayerPrefsController.cardEffectArray.RemoveAt(cards[i]);
		}
		PlayerPrefsController.cardGradeArray.Add(mixGrade + 1);
		PlayerPrefsController.cardEffectArray.Add(mixEffect);
		PlayerPrefsController.SaveCards();
	}

	private List<int> FindMixCards()
	{
		List<int> cards = new List<int>();
		for (int i = 0; i < PlayerPrefsController.cardGradeArray.Count; i++)
		{
			if (PlayerPrefsController.cardGradeArray[i] == mixGrade && PlayerPrefsController.cardEffectArray[i] == mixEffect)
			{
				cards.Add(i);
			}
		}
		return cards;
	}
}
