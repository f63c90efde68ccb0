/*
 * Card that shows one hero's stats, lets the player upgrade that hero with gems, and assigns the
 * hero to a slot. Setting heroData stores the hero and redraws the card. RefreshUI is also
 * registered on the upgrades controller's onHeroesSetted signal in Start and removed in OnDestroy,
 * so the card redraws whenever that signal fires. Upgrading spends gems, raises the saved level,
 * sends analytics, saves, and then calls SetHeroes. Selecting writes the hero type into the chosen
 * slot and calls SetInitialStructure. Both paths save through PlayerPrefsController.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class UIHeroSelector : MonoBehaviour
{
    private HeroUnitData _heroData;

    /// <summary>
    /// The setter goes through SetHero, so assigning a hero always refreshes every label.
    /// </summary>
    public HeroUnitData heroData
    {
        get
        {
            return _heroData;
        }
        set
        {
            SetHero(value);
        }
    }

    /// <summary>
    /// Index into PlayerPrefsController.heroeSelected that SelectCurrentHero writes to; this class
    /// never assigns it.
    /// </summary>
    public int heroSlotSelected;

    public RectTransform rectTransform;
    public Text currentHP;
    public Text nextLevelHP;
    public Text currentAttack;
    public Text nextLevelAttack;
    public Text currentDefence;
    public Text nextLevelDefence;
    public Text upgradePrice;
    public Text unitName;
    public Text powerDescription;
    public Text currentLevel;

    public Button upgradeButton;
    public Button buttonSelect;

    public Color colorTextNormal;
    public Color colorTextBetter;

    public Image characterCard;
    public Sprite[] heroSprites;

    string textMaxBig;

    SfxUIController sfxUIController;
    UIController uiController;
    UpgradesController upgradesController;
    StationEngineFirebase stationEngineFirebase;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();

        upgradeButton.onClick.AddListener(UpgradeCurrentHero);
        buttonSelect.onClick.AddListener(SelectCurrentHero);

        // Read once here and reused by RefreshUI for every max-level field.
        textMaxBig = ScriptLocalization.Get("NORMAL/max_big");
    }

    void Start()
    {   
        sfxUIController = StationInjector.the.InjectInstance<SfxUIController>();
        uiController = StationInjector.the.InjectInstance<UIController>();
        upgradesController = StationInjector.the.InjectInstance<UpgradesController>();
        upgradesController.onHeroesSetted.AddCallback(RefreshUI);

        stationEngineFirebase = StationInjector.the.InjectInstance<StationEngineFirebase>();
    }

    void SelectCurrentHero()
    {
        sfxUIController.PlaySound(SfxUI.ClickDefault);

        // The chosen slot stores the hero type, not its index, before SetInitialStructure is
        // called with the new selection in place.
        PlayerPrefsController.heroeSelected[heroSlotSelected] = _heroData.heroType;
        upgradesController.SetInitialStructure(true);

        // Redraws the card so buttonSelect reflects the new selection through CheckHeroSelected.
        RefreshUI();
        PlayerPrefsController.SaveBoughtBuilding();
    }

    private void UpgradeCurrentHero()
    {
        // The price is read once, before the level is raised, and this same value is both deducted
        // and reported to analytics.
        var upgradePriceCost = _heroData.GetHeroUpgradePrice();

        // Equal counts as affordable: with 50 gems and a price of 50, the upgrade goes through and
        // leaves 0.
        if (upgradePriceCost <= PlayerPrefsController.playerGems)
        {
            sfxUIController.PlaySound(SfxUI.ClickBuy);

            PlayerPrefsController.playerGems -= upgradePriceCost;
            PlayerPrefsController.heroeLvl[_heroData.heroIndex]++;
            
            // RefreshUI runs before the analytics call, and the analytics payload reads the level
            // after it has been incremented.
            RefreshUI();

            stationEngineFirebase.SendCustomAnalitic("upgradeHero",
                new string[] { "currentWave", "heroName", "heroLevel" },
                new string[] { PlayerPrefsController.playerWave.ToString(),
                heroData.heroType.ToString(), PlayerPrefsController.heroeLvl[_heroData.heroIndex].ToString() });
            AnaliticConstants.SendSpendHardAnalitic("Upgrade Hero", upgradePriceCost);

            PlayerPrefsController.SaveBoughtBuilding();
            
            uiController.UpdateUIGems(false);
            upgradesController.SetHeroes();
        }
        else
        {
            // Without enough gems, the store opens on its gems panel instead of upgrading.
            uiController.ButtonPressStore((int)StoreMenuPanels.Gems);
        }
    }

    void RefreshUI()
    {
        // The next-level column calls the same getters with an explicit level; for example, a hero
        // at level 4 shows values computed for level 5.
        var nextLevel = _heroData.currentLevel + 1;

        currentHP.text = StationFormatter.FormatNumber(_heroData.GetHeroHealth(), "###");
        nextLevelHP.text = StationFormatter.FormatNumber(_heroData.GetHeroHealth(nextLevel), "###");

        // Ranged heroes show GetHeroRangedAttack and other heroes show GetHeroAttack. In both
        // cases the next value gets colorTextBetter only when it is strictly larger than the
        // current one.
        if (_heroData.rangedHero)
        {
            currentAttack.text = StationFormatter.FormatNumber(_heroData.GetHeroRangedAttack(), "###");
            nextLevelAttack.text = StationFormatter.FormatNumber(_heroData.GetHeroRangedAttack(nextLevel), "###");
            nextLevelAttack.color = _heroData.GetHeroRangedAttack(nextLevel) > _heroData.GetHeroRangedAttack() ? colorTextBetter : colorTextNormal;
        }
        else
        {
            currentAttack.text = StationFormatter.FormatNumber(_heroData.GetHeroAttack(), "###");
            nextLevelAttack.text = StationFormatter.FormatNumber(_heroData.GetHeroAttack(nextLevel), "###");
            nextLevelAttack.color = _heroData.GetHeroAttack(nextLevel) > _heroData.GetHeroAttack() ? colorTextBetter : colorTextNormal;
        }

        currentDefence.text = StationFormatter.FormatNumber(_heroData.GetHeroDefence(), "###");
        nextLevelDefence.text = StationFormatter.FormatNumber(_heroData.GetHeroDefence(nextLevel), "###");
        nextLevelDefence.color = _heroData.GetHeroDefence(nextLevel) > _heroData.GetHeroDefence() ? colorTextBetter : colorTextNormal;

        upgradePrice.text = StationFormatter.FormatNumber(_heroData.GetHeroUpgradePrice(), "###");

        currentLevel.text = StationFormatter.FormatNumber(_heroData.currentLevel, "###");

        unitName.text = _heroData.unitName;
        powerDescription.text = _heroData.powerDescription;

        // heroSprites needs an entry for every heroIndex; an index past the end of the array
        // throws here.
        characterCard.sprite = heroSprites[_heroData.heroIndex];
        
        // The button is re-enabled on every refresh, so a card that showed a max-level hero is not
        // left disabled after it is given another hero.
        upgradeButton.interactable = true;
        // At max level the next-level fields and the price show the "max" label, and upgrading is
        // disabled.
        if (_heroData.maxLevel)
        {
            nextLevelHP.text = textMaxBig;
            nextLevelHP.color = colorTextNormal;
            nextLevelAttack.text = textMaxBig;
            nextLevelAttack.color = colorTextNormal;
            nextLevelDefence.text = textMaxBig;
            nextLevelDefence.color = colorTextNormal;
            upgradePrice.text = textMaxBig;
            upgradeButton.interactable = false;
        }

        // Selection is blocked for a hero that CheckHeroSelected reports as already selected.
        buttonSelect.interactable = !PlayerPrefsController.CheckHeroSelected(heroData.heroType);
    }

    public void SetHero(HeroUnitData hero)
    {
        this._heroData = hero;
        RefreshUI();
    }

    private void OnDestroy()
    {
        upgradesController.onHeroesSetted.RemoveCallback(RefreshUI, false);
    }
}
