/*
 * Shows a hero or mercenary unlock card as a UI layer and closes it after a fixed time. Initialize
 * must be called to set the portrait and name for the index, schedule the close and push the
 * layer.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class AnimationUnlockCharacter : MonoBehaviour
{
	public CardUnlock unlockType;

	public Text textName;

	public Image imagePortrait;

	public Sprite[] spriteHeroes;

	public Sprite[] spriteMercenaries;

	private UILayersController uiLayersController;

	private int characterIndex;

	private float timeToDestroy = 3f;

	public void Initialize(int characterIndex)
	{
		uiLayersController = StationInjector.the.InjectInstance<UILayersController>();
		this.characterIndex = characterIndex;
		if (unlockType == CardUnlock.Hero)
		{
			imagePortrait.sprite = spriteHeroes[this.characterIndex];
			// The key appends the index, so index 2 gives "MAP/invasion_unit_hero2".
			textName.text = ScriptLocalization.Get("MAP/invasion_unit_hero" + this.characterIndex);
		}
		else if (unlockType == CardUnlock.Mercenary)
		{
			imagePortrait.sprite = spriteMercenaries[this.characterIndex];
			textName.text = ConfigPrefsController.GetMercenaryName(this.characterIndex);
		}
		// Unscaled time lets the 3-second timer run even when the time scale is zero.
		LeanTween.delayedCall(timeToDestroy, CloseLayer).setIgnoreTimeScale(useUnScaledTime: true);
		uiLayersController.AddLayer(base.gameObject, disableLastLayer: false);
	}

	private void CloseLayer()
	{
		uiLayersController.CloseLastLayer(destroyLayer: true);
	}
}
