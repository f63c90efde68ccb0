/*
 * Drives MainScene's meta screens through the host's text commands, then checks the saved
 * PlayerPrefs, the visible texts and Time.timeScale. Every test starts through StartMain, so setup
 * commands run before the scene loads and half a second of start-up has passed before the first
 * click. The small helpers read whether a named object exists, a Text's string, or the gem counter
 * as the UI shows it. Several tests check that a modal screen stops time while it is open and sets
 * the scale back to 1 once it closes.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The meta screens of MainScene: chests, card fusion, heroes, XP reset, store and colonies.
/// </summary>
public class MetaTests : HostTest
{
	void StartMain(params string[] setup)
	{
		// The Play Games prompt pref is appended after the caller's commands, so it is still set
		// if a caller sets the same key. The half-second wait lets start-up run before any
		// command.
		Start("MainScene", setup.Append("set gpgWarningPassed 1").ToArray());
		Run("wait 0.5");
	}

	static bool Active(string name)
	{
		// A window counts as open only while Host.Find returns an object for its name.
		return Host.Find(name) != null;
	}

	static string TextOf(string name)
	{
		return Get<Text>(name).text;
	}

	static string GemsShown()
	{
		// Reads the counter the UI controller displays, so the tests check the shown value and not
		// only playerGems.
		return Get<UIController>("UI").textGems.text;
	}

	[Fact]
	public void ChestDropsOpensAndFlipsTwoSavedCardsThenCloses()
	{
		StartMain();
		// Initialize starts the drop. By 1.7 s the chest's Open trigger has fired and the canvas
		// sound has played exactly once.
		Run("open Canvas/Chest/CanvasChest", "click ChestController Initialize", "wait 1.7");
		Assert.Contains("Open", Get<Animator>("Chest").triggers);
		Assert.Equal(1, Get<AudioSource>("CanvasChest").playCount);

		// A second tap while the first card turns is refused.
		Run("click ChestUI PressCardFlip 0", "click ChestUI PressCardFlip 1");
		// Only the first tap added a card, so the saved grade array holds a single entry.
		Assert.Single(PlayerPrefsController.cardGradeArray);
		// After 0.8 s the first card has turned, so the taps go through again and a second card is
		// saved. The 3.9 s wait reaches the reward view, where the common card is shown and time
		// is still stopped.
		Run("wait 0.8", "click ChestUI PressCardFlip 0", "click ChestUI PressCardFlip 1", "wait 3.9");
		Assert.Equal("0,0", PlayerPrefs.GetString("cardGradeArray"));
		Assert.True(Active("Card_Common"));
		Assert.Equal(0f, Time.timeScale);

		// A further 0.2 s closes both canvases and sets the time scale back to 1.
		Run("wait 0.2");
		Assert.False(Active("CanvasChestReward"));
		Assert.False(Active("CanvasChest"));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void ThreeCardsMixIntoOneOfTheNextGrade()
	{
		// The cards at indices 0, 2 and 4 share grade 0 and effect 2 and form the triple. Index 1
		// differs by grade and index 3 by effect.
		StartMain("set cardGradeArray 0,1,0,0,0", "set cardEffectArray 2,2,2,1,2");
		// Mixing from card 0 opens the fusion canvas. After 1.4 s the three chosen cards sit under
		// Slot0 and time is stopped.
		Run("click UIInventoryMenu ButtonMixCards 0", "wait 1.4");
		Assert.Equal(3, Host.Find("Slot0").transform.childCount);
		Assert.Equal(0f, Time.timeScale);

		Run("wait 3.3");
		Assert.False(Active("CanvasCardsMix"));
		Assert.Equal(1f, Time.timeScale);
		// Worked: the three grade-0 effect-2 cards are removed, which leaves (1,2) and (0,1). The
		// fused card (1,2) is appended, giving grades 1,0,1 and effects 2,1,2.
		Assert.Equal("1,0,1", PlayerPrefs.GetString("cardGradeArray"));
		Assert.Equal("2,1,2", PlayerPrefs.GetString("cardEffectArray"));
	}

	[Fact]
	public void HeroSelectorShowsStatsSelectsAndUpgradesOrOpensStore()
	{
		// Hero 4 starts at level 1 with 40 gems. At that level the window shows HP 100 to 120,
		// attack 8 to 10 and a price of 30.
		StartMain("set playerGems 40", "set heroeLvl 1,0,0,0,1,0,0");
		Run("open UI/HeroSelector", "click UIHeroSelector set_heroData @Heroes/Hero_4", "wait 0.1");
		Assert.Equal(new[] { "100", "120", "8", "10", "30" }, new[] { "HP", "NextHP", "Attack", "NextAttack", "Price" }.Select(TextOf));

		// Selecting places Hero4 in slot 1 of heroeSelected. A second click is refused, and Run's
		// output reports that the button is not interactable.
		Run("click ButtonSelect");
		Assert.Equal(HeroType.Hero4, PlayerPrefsController.heroeSelected[1]);
		Assert.Contains("not interactable", Run("click ButtonSelect"));

		// Worked: 40 − 30 leaves 10 gems, the hero reaches level 2, and the next price is 40.
		Run("click ButtonUpgrade");
		Assert.Equal(2, PlayerPrefsController.heroeLvl[4]);
		Assert.Equal("10", GemsShown());
		Assert.Equal("40", TextOf("Price"));

		// With 10 gems against a price of 40, the level stays at 2 and the store opens on its
		// first panel.
		Run("click ButtonUpgrade");
		Assert.Equal(2, PlayerPrefsController.heroeLvl[4]);
		Assert.True(Get<UIStoreMenu>("CanvasStore").panels[0].activeSelf);
	}

	[Fact]
	public void ResetXPWindowPricesResetsAndCloses()
	{
		StartMain("set playerGems 300", "set playerLevel 4", "set generalTechnologyXP 1200");
		Run("open UI/CanvasResetXP");
		// The reset price is 200 at level 4. After the reset, 300 − 200 leaves 100 gems and the XP
		// text shows 0.
		Assert.Equal("200", TextOf("Price"));
		Run("click UIWindowResetXP ButtonPressReset", "wait 0.1");
		Assert.False(Active("CanvasResetXP"));
		Assert.Equal(100, PlayerPrefsController.playerGems);
		Assert.Equal("0", TextOf("XP"));
		Assert.Equal("100", GemsShown());

		// At level 14 the price is 500, which is more than the 100 gems left, so the reset button
		// cannot be pressed.
		Run("set playerLevel 14", "open UI/CanvasResetXP");
		Assert.Equal("500", TextOf("Price"));
		Assert.Contains("not interactable", Run("click ButtonReset"));
		// Both Cancel and Escape close the window.
		Run("click UIWindowResetXP ButtonPressCancel", "wait 0.1");
		Assert.False(Active("CanvasResetXP"));
		Run("open UI/CanvasResetXP", "key Escape", "wait 0.1");
		Assert.False(Active("CanvasResetXP"));
	}

	[Fact]
	public void StoreChestConfirmsAndSpendsOrShowsGemsPanel()
	{
		StartMain("set playerGems 200");
		// With 200 gems, chest 2 switches the store to panels[0], the panel the hero upgrade
		// opened when gems ran short, and no confirmation appears.
		Run("click UIController ButtonPressStore 1", "click UIStoreChests ButtonBuyChest 2");
		UIStoreMenu store = Get<UIStoreMenu>("CanvasStore");
		Assert.True(store.panels[0].activeSelf);
		Assert.False(store.panels[1].activeSelf);

		// Chest 1 costs 150. Buying closes the confirmation, leaves 50 gems, hands a Rare chest to
		// the chest canvas, and stops time.
		Run("click UIController ButtonPressStore 1", "click UIStoreChests ButtonBuyChest 1");
		Assert.Equal("150", TextOf("Price"));
		Run("click UIWindowStoreChest ButtonBuy");
		Assert.False(Active("CanvasStoreBuyChest"));
		Assert.Equal(50, PlayerPrefsController.playerGems);
		Assert.Equal("50", GemsShown());
		Assert.Equal(ChestGrade.Rare, Get<ChestController>("CanvasChest").chestGrade);
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void ColonyMenuShowsStarsDefendsAndCloses()
	{
		// Each city's saved star count selects its star sprite. City3, with three stars, is opened
		// in the conquered variant after the loop.
		StartMain("set CitiesStars 0,1,2,3");
		string[] difficulty = { "Easy", "Medium", "Hard" };
		for (int i = 0; i < 3; i++)
		{
			// The main menu is hidden before each open, so the later assert proves that closing
			// the colony menu turns it back on.
			Get<UIMapController>("Map").mainMenu.SetActive(false);
			Run("open UI/Map/CanvasDefendColony", "click UIDefendColonyMenu Initialize City" + i + " Map Sfx");
			Assert.Equal(difficulty[i], TextOf("Difficulty"));
			// Worked: the reward is (i + 1) × 10, so 10, 20 and 30. Difficulty and faction flag
			// also change per city.
			Assert.Equal(((i + 1) * 10).ToString(), TextOf("Reward"));
			Assert.Equal("stars_" + i, Get<Image>("Stars").sprite.name);
			Assert.Equal(new[] { "flag_north", "flag_south", "flag_east" }[i], Get<Image>("Faction").sprite.name);
			// The first pass closes with the button and the others with Escape, so both ways are
			// checked.
			Run(i == 0 ? "click UIDefendColonyMenu ButtonClose" : "key Escape", "wait 0.1");
			Assert.False(Active("CanvasDefendColony"));
			Assert.True(Active("MainMenu"));
		}

		// Defend switches to the Defend screen, plays music track 5 and shows the invasion loading
		// canvas.
		Run("open UI/Map/CanvasDefendColonyConquered", "click UIDefendColonyMenu Initialize City3 Map Sfx", "click UIDefendColonyMenu ButtonDefend");
		try
		{
			Assert.Equal(WorldScreen.Defend, MainController.worldScreen);
			Assert.Equal(5, Get<MusicController>("Music").currentTrack);
			Assert.True(Active("CanvasLoadingInvasion"));
		}
		finally
		{
			// worldScreen is static. Setting it back to Castle even when an assert fails keeps
			// later tests from starting on the Defend screen.
			MainController.worldScreen = WorldScreen.Castle;
		}
	}

	[Fact]
	public void DrawnCardHasTheChestGradeAndItsPrefab()
	{
		StartMain();
		CardsController cards = Get<CardsController>("Global");
		// For every chest grade, 40 draws must all carry the card grade with the same integer
		// value and must use more than one effect. The path from GetCardPath must also load a
		// prefab that has a CardUI.
		foreach (ChestGrade chest in Enum.GetValues(typeof(ChestGrade)))
		{
			var drawn = Enumerable.Range(0, 40).Select(i => cards.DrawCard(chest)).ToList();
			Assert.All(drawn, c => Assert.Equal((CardGrade)(int)chest, c.CardGrade));
			Assert.True(drawn.Select(c => c.CardEffect).Distinct().Count() > 1);
			Assert.NotNull(Resources.Load<GameObject>(cards.GetCardPath(drawn[0].CardEffect, drawn[0].CardGrade)).GetComponent<CardUI>());
		}
	}

	[Fact]
	public void FusionTakesExactlyThreeCardsOfOneEffectAndGrade()
	{
		// Two matching cards, or three of the last grade, start nothing.
		StartMain("set cardGradeArray 0,0,0,3,3,3", "set cardEffectArray 1,1,2,0,0,0");
		// Card 0 matches only card 1, because card 2 has effect 2. Cards 3 to 5 match each other
		// but are grade 3. Neither click opens the fusion canvas.
		Run("click UIInventoryMenu ButtonMixCards 0", "click UIInventoryMenu ButtonMixCards 3");
		Assert.False(Active("CanvasCardsMix"));

		// Of four matching cards, one stays.
		StartMain("set cardGradeArray 0,0,0,0", "set cardEffectArray 1,1,1,1");
		// Worked: three of the four cards are used and one grade-0 card stays. The fused grade-1
		// card is appended, giving 0,1. The 5 s wait covers the fusion's 1.4 + 3.3 s.
		Run("click UIInventoryMenu ButtonMixCards 3", "wait 5");
		Assert.Equal("0,1", PlayerPrefs.GetString("cardGradeArray"));
		Assert.Equal("1,1", PlayerPrefs.GetString("cardEffectArray"));
	}

	[Fact]
	public void PricesAllowAnExactAmountOfGems()
	{
		StartMain("set playerGems 30", "set heroeLvl 1,0,0,0,10,0,0");
		Run("open UI/HeroSelector", "click UIHeroSelector set_heroData @Heroes/Hero_4", "wait 0.1");
		// At level 10 hero 4 shows MAX and its upgrade button cannot be pressed.
		Assert.Equal("MAX", TextOf("NextHP"));
		Assert.Contains("not interactable", Run("click ButtonUpgrade"));
		// Hero 0 at level 1 upgrades with exactly 30 gems and leaves 0, so an equal amount is
		// enough.
		Run("click UIHeroSelector set_heroData @Heroes/Hero_0", "click ButtonUpgrade");
		Assert.Equal(2, PlayerPrefsController.heroeLvl[0]);
		Assert.Equal(0, PlayerPrefsController.playerGems);

		Run("set playerGems 50", "click UIController ButtonPressStore 1", "click UIStoreChests ButtonBuyChest 0");
		Assert.True(Active("CanvasStoreBuyChest"));
		// Chest 0 opens its confirmation with 50 gems. With 49 gems, Buy spends nothing and the
		// window stays open.
		Run("set playerGems 49", "click UIWindowStoreChest ButtonBuy");
		Assert.Equal(49, PlayerPrefsController.playerGems);
		Assert.True(Active("CanvasStoreBuyChest"));

		// The reset at level 14 is allowed with exactly 500 gems and refused with 499.
		Run("set playerLevel 14", "set playerGems 500", "open UI/CanvasResetXP");
		Assert.True(Get<Button>("ButtonReset").interactable);
		Run("click UIWindowResetXP ButtonPressCancel", "set playerGems 499", "open UI/CanvasResetXP");
		Assert.False(Get<Button>("ButtonReset").interactable);
	}
}
