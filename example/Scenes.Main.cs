// The main scene: the castle with the tavern, the interface, the map's colonies, inventory and technology.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void MainScene()
	{
		GameObject camera = Root("Main Camera");
		camera.tag = "CameraDefence";
		Add<Camera>(camera);
		Add<Touch_Battle>(camera);

		GameObject main = Root("MainController");
		Add<MainController>(main);
		Add<OfferController>(main);

		GameObject ui = Root("UI");
		Add<UILayersController>(ui);
		Add<UIController>(ui, u => u.textGems = Add<Text>(Child(ui, "Gems")));

		GameObject castle = Root("Castle");
		GameObject building = Child(castle, "TavernBuilding");
		// TavernBuilding is a child of Castle and also the parent of the tavern icon built below.
		Add<UpgradesController>(castle, u => u.tavernBuilding = building);
		GameObject icon = Child(building, "TavernIcon");
		GameObject iconCanvas = Child(icon, "IconCanvas");
		GameObject background = Child(iconCanvas, "ProgressBackground");
		GameObject bartender = Child(icon, "Bartender");
		Add<Animator>(bartender);
		Add<TavernBartenderController>(bartender);
		// Seven named placeholder sprites. Indices 0 to 6 are assigned in this same order below,
		// so adding or reordering a name shifts every later field.
		Sprite[] sprites = Sprites("timer_fill", "mission_fill", "icon_timer", "icon_no_connection", "icon_chest", "icon_archer", "icon_mission");
		Add<TavernUIIcon>(icon, t =>
		{
			// The Canvas, the Animator and the images go on the icon's child objects; the icon
			// itself holds only TavernUIIcon.
			t.iconCanvas = Add<Canvas>(iconCanvas);
			t.iconAnimator = Add<Animator>(iconCanvas);
			t.icon = Add<Image>(Child(iconCanvas, "Icon"));
			t.iconProgressFillBackground = Add<Image>(background);
			t.iconProgressFill = Add<Image>(Child(background, "ProgressFill"));
			t.glowImage = Add<Image>(Child(iconCanvas, "Glow"));
			t.timerProgressFill = sprites[0];
			t.missionProgressFill = sprites[1];
			t.timerIconSprite = sprites[2];
			t.noConnectionIconSprite = sprites[3];
			t.chestIconSprite = sprites[4];
			t.archerIconSprite = sprites[5];
			t.missionIconSprite = sprites[6];
			// The bartender, with its Animator and controller, is a sibling of IconCanvas under
			// TavernIcon.
			t.bartender = bartender;
			t.tavernIcon = icon;
		});

		GameObject map = Root("Map");
		Add<UIMapController>(map, m => m.mainMenu = Child(map, "MainMenu"));
		for (int i = 0; i < 4; i++)
		{
			// Copied on each pass so that each set callback reads its own index.
			int index = i;
			// Faction starts at 1, so City0 is North and City3 is West. CityIndex 0 to 3 indexes
			// PlayerPrefsController.CitiesStars.
			Add<CityIcon>(Child(map, "City" + i), c => { c.CityIndex = index; c.cityFaction = (Faction)(index + 1); });
		}

		Add<UIInventoryMenu>(Root("Inventory"));
		GameObject technology = Root("Technology");
		Add<UIGeneralTechnology>(technology, g => g.textXP = Add<Text>(Child(technology, "XP")));
	}
}
