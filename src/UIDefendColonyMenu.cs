/*
 * Drives a popup for defending a map city. Initialize fills the faction icon, star image, crystal
 * reward and localized difficulty from the city's stored star count, unless isConquered is set,
 * then registers the popup as a UI layer. Defend plays a click, switches the world screen to
 * Defend, changes the music track and spawns the invasion loading canvas. Close, from the button
 * or Escape, restores the map's main menu, closes the last layer and destroys the popup.
 * Initialize must run before Update or either button, since they use the controllers and layer it
 * sets.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class UIDefendColonyMenu : MonoBehaviour
{
    public Image imageStars, imageFaction;
    public Text textReward, textDifficulty;
    public Sprite[] spriteStar, spriteFaction;
    public bool isConquered;

    private UILayer layer;
    private SfxUIController sfxUIController;
    private UIMapController uiMapController;
    private MusicController musicController;
    private UILayersController uiLayersController;


    // Setup Menu //
    public void Initialize(CityIcon cityIcon, UIMapController uiMapController, SfxUIController sfxUIController)
    {
        this.uiMapController = uiMapController;
        this.sfxUIController = sfxUIController;
        musicController = StationInjector.the.InjectInstance<MusicController>();
        uiLayersController = StationInjector.the.InjectInstance<UILayersController>();

        if (!isConquered)
        {
            // The faction value is offset by one, so faction 1 uses sprite index 0.
            imageFaction.sprite = spriteFaction[(int)cityIcon.cityFaction - 1];
            // The city's star count indexes the star sprites, the reward table and the difficulty
            // switch; for example, 2 stars picks spriteStar[2], colonyCrystalsReward[2] and
            // "hard".
            imageStars.sprite = spriteStar[PlayerPrefsController.CitiesStars[cityIcon.CityIndex]];
            // The format adds group separators and keeps at least one digit, so 1500 shows as
            // "1,500" and 0 as "0".
            textReward.text = ConfigPrefsController.colonyCrystalsReward[PlayerPrefsController.CitiesStars[cityIcon.CityIndex]].ToString("###,###,##0");
            switch (PlayerPrefsController.CitiesStars[cityIcon.CityIndex])
            {
                // Star counts outside 0 to 2 leave the difficulty text unchanged.
                default:
                    break;
                case 0:
                    textDifficulty.text = ScriptLocalization.Get("DEFEND/level_easy");
                    break;
                case 1:
                    textDifficulty.text = ScriptLocalization.Get("DEFEND/level_medium");
                    break;
                case 2:
                    textDifficulty.text = ScriptLocalization.Get("DEFEND/level_hard");
                    break;
            }
        }

        layer = uiLayersController.AddLayer(gameObject, false);
    }
    // Start Defend Level //
    public void ButtonDefend()
    {
        sfxUIController.PlaySound(SfxUI.ClickDefault);
        MainController.worldScreen = WorldScreen.Defend;
        musicController.ChangeTrack(5, -1f);
        Instantiate(Resources.Load("Canvas/CanvasLoadingInvasion"));
    }
    // Close Menu //
    public void ButtonClose()
    {
        sfxUIController.PlaySound(SfxUI.ClickClose);
        uiMapController.mainMenu.SetActive(true);
        uiLayersController.CloseLastLayer(false);
        Destroy(gameObject);
    }


    private void Update()
    {
        // Escape closes only while this popup is the current top layer.
        if(Input.GetKeyDown(KeyCode.Escape) && uiLayersController.currentLayer == layer)
        {
            ButtonClose();
        }
    }
}
