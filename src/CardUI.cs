using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A card's face: the prefab gives the grade's frame, the effect icon is set here.
/// </summary>
public class CardUI : MonoBehaviour
{
	public Image imageEffect;
	public Sprite[] spriteEffects = new Sprite[0];

	public CardEffect cardEffect;
	public CardGrade cardGrade;

	public void Initialize(CardEffect cardEffect, CardGrade cardGrade)
	{
		this.cardEffect = cardEffect;
		this.cardGrade = cardGrade;
		if ((int)cardEffect < spriteEffects.Length)
		{
			imageEffect.sprite = spriteEffects[(int)cardEffect];
		}
	}
}
