using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The main menu scene as its scene file and prefabs would hold it, only the parts that
/// MainMenuController.Init, its buttons and its Update touch: the three GUI pages, the level slot
/// prefab, five location buttons, the dialog box prefabs and the menu music prefab in Resources,
/// and the PlistLoader that calls Init once the game data is read.
/// </summary>
class MainMenuScene
{
	/// <summary>
	/// Created by the constructor and wired to every field that Init, Update and the handlers read;
	/// PlistLoader is pointed at it so Init runs on the first step.
	/// </summary>
	public readonly MainMenuController menu;
	/// <summary>
	/// Indexed by (int)MenuPages, so the three page values must be 0, 1 and 2.
	/// </summary>
	public readonly GameObject[] pages = new GameObject[3];

	public MainMenuScene()
	{
		// The MainCamera tag lets Camera.main find this camera, which the slot press test uses to
		// turn slot positions into screen points.
		new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
		tk2dSpriteCollectionData sprites = new GameObject("MenuSprites").AddComponent<tk2dSpriteCollectionData>();
		// The squirrel sprites of each slot look up these two names in this collection; the first
		// test reads them back through GetSpriteName.
		sprites.spriteNames = new[] { "SquirrelFull", "SquirrelEmpty" };
		for (MenuPages page = MenuPages.MainMenu; page <= MenuPages.SelectLevel; page++) {
			pages[(int)page] = new GameObject("GUI" + page);
			pages[(int)page].AddComponent<GUIManager>();
		}
		GameObject music = new GameObject("MenuMusic");
		// The menu's copy carries DontDestroy, and the level press test expects no MenuMusic
		// object once a game level is chosen.
		music.AddComponent<DontDestroy>();
		Resource("MenuMusic/MenuMusic", music);
		Resource("DialogBox/DialogBox", DialogBoxPrefab());
		Resource("DialogBox/MessageBox", DialogBoxPrefab());

		menu = new GameObject("MainMenuController").AddComponent<MainMenuController>();
		menu.levelSlotPrefab = LevelSlotPrefab(sprites);
		// Init creates the slots as children of this transform, so Slots reads them in child
		// order.
		menu.levelSaveSlotsPositions = Child(pages[(int)MenuPages.SelectLevel], "LevelSlots").transform;
		menu.locationButtonElements = new LocationButtonElements[LevelRegistry.locationsNumber];
		for (int i = 0; i < menu.locationButtonElements.Length; i++) {
			LocationButtonElements location = new GameObject("Location" + i).AddComponent<LocationButtonElements>();
			// Locations sit 200 apart on x. Location 3 is at x = 600, which is where the test
			// later moves the location camera to bring its unlock button into view.
			location.transform.position = new Vector3(200 * i, 0, 0);
			location.lockSprite = Sprite(Child(location.gameObject, "Lock"));
			location.levelImageSprite = Child(location.gameObject, "Image").AddComponent<tk2dSprite>();
			location.levelTextSprite = Child(location.gameObject, "Title").AddComponent<tk2dSprite>();
			location.labelCost = Label(Child(location.gameObject, "Cost"));
			menu.locationButtonElements[i] = location;
		}
		menu.cameraSelectLocation = new GameObject("LocationView").transform;
		menu.unlockButton = new GameObject("ButtonUnlock").transform;
		menu.unlockButtonSprite = Sprite(menu.unlockButton.gameObject);
		menu.levelSwipe = new GameObject("LevelSwipe").AddComponent<LevelSwipeCSLocal>();
		menu.levelSwipe.swipeCtrl = menu.levelSwipe.gameObject.AddComponent<SwipeControl>();
		menu.dialogBoxPosition = new GameObject("DialogBoxPosition").transform;
		menu.totalCoinsText = new GameObject("TotalCoins").AddComponent<TextMesh>();
		menu.gameCenterButton = new GameObject("ButtonGameCenter").transform;
		menu.buttonAddCoins = new GameObject("ButtonAddCoins");
		menu.buttonReset = new GameObject("ButtonReset");

		// With isMainMenu set, the loader's first frame reads the game data and calls Init on
		// mainMenuController; Start steps that frame.
		PlistLoader plistLoader = new GameObject("PlistLoader").AddComponent<PlistLoader>();
		plistLoader.isMainMenu = true;
		plistLoader.mainMenuController = menu;
	}

	/// <summary>The first frame: PlistLoader.Start reads the data and calls Init.</summary>
	public void Start() { EngineHost.Step(0.02f); }

	public bool Shown(MenuPages page) { return pages[(int)page].active; }

	/// <summary>
	/// Slot i is the i-th child. The first test checks that each slot's button message equals its
	/// position, for example slot 20 sends 20.
	/// </summary>
	public LevelSlot[] Slots() { return menu.levelSaveSlotsPositions.Cast<Transform>().Select(t => t.GetComponent<LevelSlot>()).ToArray(); }

	/// <summary>
	/// Returns null once the dialog has closed, as the purchase step checks after OK.
	/// </summary>
	public DialogBox Dialog() { return menu.dialogBoxPosition.GetComponentInChildren<DialogBox>(); }

	static GameObject LevelSlotPrefab(tk2dSpriteCollectionData sprites)
	{
		GameObject slot = new GameObject("LevelSlot");
		slot.AddComponent<tk2dSprite>();
		// The 30 by 30 collider is what a press must hit. A press 100 pixels above slot 0 falls
		// outside it and starts nothing.
		slot.AddComponent<BoxCollider>().size = new Vector3(30, 30, 1);
		LevelSlot levelSlot = slot.AddComponent<LevelSlot>();
		levelSlot.slotButton = slot.AddComponent<tk2dButtonSelectInt>();
		// The button sends OnSelectLevel with its int message to its target object, which the
		// first test checks is the menu's game object.
		levelSlot.slotButton.messageName = "OnSelectLevel";
		levelSlot.lockImage = Child(slot, "Lock");
		levelSlot.lockImage.AddComponent<Renderer>();
		levelSlot.activeGlow = Child(slot, "Glow").AddComponent<Renderer>();
		levelSlot.labelLevelNumber = Label(Child(slot, "Number"));
		levelSlot.squirrels = new tk2dSprite[3];
		for (int i = 0; i < 3; i++) {
			levelSlot.squirrels[i] = Sprite(Child(slot, "Squirrel" + i));
			levelSlot.squirrels[i].Collection = sprites;
		}
		// Turned into a prefab so Init can clone it once per level.
		EngineHost.MakePrefab(slot);
		return slot;
	}

	static GameObject DialogBoxPrefab()
	{
		GameObject box = new GameObject("DialogBox");
		DialogBox dialog = box.AddComponent<DialogBox>();
		dialog.labelDialogTitle = Child(box, "Title").AddComponent<TextMesh>();
		dialog.labelDialogText = Child(box, "Text").AddComponent<TextMesh>();
		return box;
	}

	static void Resource(string path, GameObject prefab)
	{
		EngineHost.MakePrefab(prefab);
		// Registered under the path the menu loads it by, standing in for the Resources folder.
		EngineHost.Assets[path] = prefab;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	static tk2dSprite Sprite(GameObject g)
	{
		g.AddComponent<Renderer>();
		return g.AddComponent<tk2dSprite>();
	}

	static TextMesh Label(GameObject g)
	{
		g.AddComponent<Renderer>();
		return g.AddComponent<TextMesh>();
	}
}

public class MainMenuTests
{
	[Fact]
	public void InitShowsTheMainPageSlotsOfLocationZeroAndTheLocationLocks()
	{
		Host.Fresh();
		// Only location 0 and its level 1 are opened. Slots 0 and 1 are therefore numbered and
		// slot 2 is locked with an empty label, and location 1 stays locked and greyed.
		LevelRegistry.UnlockLocation(0);
		LevelRegistry.UnlockLevel(0, 1);
		// Two squirrels rescued on level 1 of location 0 show as two full sprites and one empty
		// sprite on slot 1.
		LevelRegistry.SetRescuedSquirrels(0, 1, 2);
		CoinsManager.SetCoins(1234);
		MainMenuScene scene = new MainMenuScene();
		scene.Start();

		Assert.True(scene.Shown(MenuPages.MainMenu));
		Assert.False(scene.Shown(MenuPages.SelectLocation));
		Assert.False(scene.Shown(MenuPages.SelectLevel));
		LevelSlot[] slots = scene.Slots();
		Assert.Equal(LevelRegistry.levelNumer, slots.Length);
		Assert.Equal(new[] { "1", "2", "" }, slots.Take(3).Select(s => s.labelLevelNumber.text));
		Assert.Equal(new[] { false, false, true }, slots.Take(3).Select(s => s.lockImage.renderer.enabled));
		Assert.Equal(new[] { "SquirrelFull", "SquirrelFull", "SquirrelEmpty" }, slots[1].squirrels.Select(s => s.GetSpriteName()));
		Assert.Equal(Enumerable.Range(0, LevelRegistry.levelNumer), slots.Select(s => s.slotButton.message));
		Assert.Same(scene.menu.gameObject, slots[20].slotButton.targetObject);
		Assert.False(scene.menu.locationButtonElements[0].lockSprite.renderer.enabled);
		Assert.Equal(Color.white, scene.menu.locationButtonElements[0].levelImageSprite.color);
		Assert.True(scene.menu.locationButtonElements[1].lockSprite.renderer.enabled);
		Assert.Equal(Color.gray, scene.menu.locationButtonElements[1].levelImageSprite.color);
		Assert.Equal("Cost:3500 coins", scene.menu.locationButtonElements[4].labelCost.text);
		Assert.Equal("Total coins:1234", scene.menu.totalCoinsText.text);
		Assert.NotNull(GameObject.Find("MenuMusic"));
		// Both buttons are expected to be removed on this platform; LinuxPlayer is Host.Fresh's
		// default.
		Assert.Null(GameObject.Find("ButtonAddCoins"));
		Assert.Null(GameObject.Find("ButtonGameCenter"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ComingBackFromAGameReopensTheLevelPageOfThePlayedLocation()
	{
		Host.Fresh();
		LevelRegistry.UnlockLocation(0);
		LevelRegistry.UnlockLocation(2);
		LevelRegistry.UnlockLevel(2, 1);
		LevelRegistry.SetSelectedLevel(2, 1);
		// Flags a return from a game, and the step lets the loader ask for the main menu. The next
		// line clears that request so later checks see only what the menu asks for.
		Loader.SetLoadLevel(LevelNames.mainMenu, true);
		EngineHost.Step(0f);
		Host.Loaded.Clear();
		MainMenuScene scene = new MainMenuScene();
		scene.Start();

		Assert.False(scene.Shown(MenuPages.MainMenu));
		Assert.True(scene.Shown(MenuPages.SelectLevel));
		Assert.Equal(new[] { "1", "2", "" }, scene.Slots().Take(3).Select(s => s.labelLevelNumber.text));
		// Init is expected to clear the return flag after using it to open the level page of
		// location 2.
		Assert.False(Loader.GetIsReturningFromGame());
		scene.menu.OnSelectLevel(1);
		EngineHost.Step(0.02f);
		Assert.Equal(LevelNames.game, Host.Loaded.Last());
		Assert.Equal(2, LevelRegistry.GetSelectedLocation());
	}

	[Fact]
	public void ChooseALocationOpensItsLevelsOrOffersToBuyIt()
	{
		Host.Fresh();
		LevelRegistry.UnlockLocation(0);
		LevelRegistry.UnlockLevel(0, 1);
		LevelRegistry.UnlockLocation(1);
		CoinsManager.SetCoins(5000);
		MainMenuScene scene = new MainMenuScene();
		scene.Start();
		// Lets the click time run out so the handlers below are not ignored as too early.
		Host.Run(0.4f);

		// Unlocked: its level page, the slots showing its locks.
		scene.menu.OnSelectLocation(1);
		Assert.False(scene.Shown(MenuPages.MainMenu));
		Assert.True(scene.Shown(MenuPages.SelectLevel));
		Assert.Equal(new[] { "1", "" }, scene.Slots().Take(2).Select(s => s.labelLevelNumber.text));
		Assert.True(scene.Slots()[1].lockImage.renderer.enabled);

		// Locked, the previous one open: the dialog offers it, OK buys it.
		scene.menu.OnSelectLocation(2);
		// Location 1 is open, so location 2 can be bought. Its price is 3500, and OK takes the
		// 5000 coins down to 1500.
		Assert.Contains("3500 coins", scene.Dialog().labelDialogText.text);
		scene.Dialog().OnDialogBoxOk();
		EngineHost.Step(0.02f);
		Assert.Null(scene.Dialog());
		Assert.False(LevelRegistry.GetLocationLocked(2));
		Assert.Equal(1500, CoinsManager.GetCoins());
		Assert.False(scene.menu.locationButtonElements[2].lockSprite.renderer.enabled);
		Assert.Equal("Total coins:1500", scene.menu.totalCoinsText.text);

		// Locked behind a locked one: only a message.
		scene.menu.OnSelectLocation(4);
		Assert.Contains("previous locations first", scene.Dialog().labelDialogText.text);
		scene.Dialog().OnDialogBoxCancel();
		EngineHost.Step(0.02f);

		// The unlock button of the locked location in view, dimmed for want of coins: OK offers
		// the store, and OK there opens it.
		scene.menu.cameraSelectLocation.position = scene.menu.locationButtonElements[3].transform.position;
		EngineHost.Step(0.02f);
		Assert.True(scene.menu.unlockButton.renderer.enabled);
		// With 1500 coins the unlock button is still shown but drawn at alpha 0.3. OK on the offer
		// then leads to the not-enough-coins dialog instead of a purchase.
		Assert.Equal(0.3f, scene.menu.unlockButtonSprite.color.a);
		scene.menu.OnButtonUnlock();
		scene.Dialog().OnDialogBoxOk();
		EngineHost.Step(0.02f);
		Assert.True(LevelRegistry.GetLocationLocked(3));
		Assert.Contains("Not enough coins", scene.Dialog().labelDialogText.text);
		Assert.Empty(Host.Loaded);
		scene.Dialog().OnDialogBoxOk();
		EngineHost.Step(0.02f);
		// Only the second OK, on the store offer, asks for a scene.
		Assert.Equal(new[] { LevelNames.store }, Host.Loaded);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ATapAfterADragOrWithinTheClickTimeIsIgnored()
	{
		Host.Fresh();
		LevelRegistry.UnlockLocation(0);
		LevelRegistry.UnlockLocation(1);
		MainMenuScene scene = new MainMenuScene();
		scene.Start();

		// Called on the first frame, inside the click time, so the tap is dropped and the main
		// page stays.
		scene.menu.OnSelectLocation(1);
		Assert.True(scene.Shown(MenuPages.MainMenu));

		Host.Run(0.4f);
		// A press at x = 600 dragged to x = 200 and released marks a swipe. The tap that follows
		// is dropped even though the click time has passed.
		Input.mousePosition = new Vector3(600, 300, 0);
		Input.mouseButtons[0] = true;
		EngineHost.Step(0.02f);
		Input.mousePosition = new Vector3(200, 300, 0);
		EngineHost.Step(0.02f);
		Input.mouseButtons[0] = false;
		EngineHost.Step(0.02f);
		// Moved off the drag point before the tap, so only the earlier drag can explain why it is
		// ignored.
		Input.mousePosition = Vector3.zero;
		scene.menu.OnSelectLocation(1);
		Assert.True(scene.Shown(MenuPages.MainMenu));
		Assert.False(scene.Shown(MenuPages.SelectLevel));
	}

	/// <summary>Holds the mouse button over the screen point for a few frames, then lets it go.</summary>
	static void Press(Vector3 at)
	{
		Input.mousePosition = at;
		Input.mouseButtons[0] = true;
		Host.Run(0.2f);
		Input.mouseButtons[0] = false;
		Host.Run(0.2f);
	}

	[Fact]
	public void ChooseAnUnlockedLevelToPlayIt()
	{
		Host.Fresh();
		LevelRegistry.UnlockLocation(0);
		LevelRegistry.UnlockLocation(1);
		MainMenuScene scene = new MainMenuScene();
		scene.Start();
		Host.Run(0.4f);
		scene.menu.OnSelectLocation(1);
		// A press beside the slots, and one on a locked slot, start nothing.
		Vector3 first = Camera.main.WorldToScreenPoint(scene.Slots()[0].transform.position);
		// Slot 3 is locked because only location 1 itself is unlocked, so the press on it, like
		// the one 100 pixels above slot 0, loads nothing.
		Press(first + new Vector3(0, 100, 0));
		Press(Camera.main.WorldToScreenPoint(scene.Slots()[3].transform.position));
		Assert.Empty(Host.Loaded);

		// Slot 0 of location 1 is open, and a press and release on it records location 1, level 0
		// and loads the game scene.
		Press(first);
		Assert.Equal(new[] { LevelNames.game }, Host.Loaded);
		Assert.Equal(1, LevelRegistry.GetSelectedLocation());
		Assert.Equal(0, LevelRegistry.GetSelectedLevel());
		Assert.Null(GameObject.Find("MenuMusic"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TheOtherMenuButtons()
	{
		Host.Fresh();
		CoinsManager.SetCoins(100);
		// These buttons touch no part of the scene; the menu's frame would, so it is left out.
		MainMenuController menu = Host.Add<MainMenuController>();
		menu.enabled = false;
		menu.OnButtonCoins();
		// The coin button adds 33000, taking 100 to 33100.
		Assert.Equal(33100, CoinsManager.GetCoins());
		menu.OnButtonMore();
		Assert.Equal("http://lorrino.example/", EngineHost.OpenedURL);

		// Each of the three buttons below is expected to clear this return flag and ask for its
		// own scene, each on the following step.
		Loader.SetLoadLevel(LevelNames.game, true);
		menu.OnButtonStore();
		EngineHost.Step(0.02f);
		menu.LoadComix();
		EngineHost.Step(0.02f);
		menu.OnLoadZomBook();
		EngineHost.Step(0.02f);
		Assert.Equal(new[] { LevelNames.store, LevelNames.comix, LevelNames.zombook }, Host.Loaded);
		Assert.False(Loader.GetIsReturningFromGame());

		menu.OnButtonReset();
		Assert.Equal(0, CoinsManager.GetCoins());
		// Reset leaves the saved preferences file empty, sets coins to zero and asks the
		// application to quit.
		Assert.Equal("", System.IO.File.ReadAllText(Application.persistentDataPath + "/PlayerPrefs.txt"));
		Assert.True(EngineHost.QuitRequested);
		Assert.Empty(EngineHost.Errors);
	}
}
