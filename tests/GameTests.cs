/*
 * Builds the game scene in code and runs xUnit tests against it. GameScene.Load sets the selected
 * level and the reached and bought weapons, then calls Build. Build wires every controller into
 * one Controllers object and creates the prefabs, either on GamePrefabs or under asset paths in
 * EngineHost.Assets. Load then steps one 0.02 s frame. Each test loads its own scene, drives it
 * through Click, Begin, Host.Run and EngineHost.Step, and checks the model, view and registry
 * state. NoErrors checks EngineHost.Errors, which makes engine errors fail the test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The game scene as its scene file and prefabs would hold it: the controllers with their
/// references, the GUI pages, cameras and "Floor", and the prefabs that GameController,
/// the catapult, the pools and FinalizeGameStart instantiate. PlistLoader starts the level.
/// </summary>
class GameScene
{
	/// <summary>
	/// The Controllers hub. Build assigns each controller it creates to one of its fields and hands
	/// most of them this same object as their controllers reference, so tests reach any part of the
	/// scene through it.
	/// </summary>
	public Controllers c;
	/// <summary>
	/// These fields point at the same components as c's gameController, gameModel, gameView and
	/// gamePrefabs, which keeps test lines short.
	/// </summary>
	public GameController game;
	public GameModel model;
	public GameView view;
	public GamePrefabs prefabs;
	/// <summary>
	/// The camera tagged MainCamera, with orthographic size 400. The coin test projects world
	/// points through it to find where to tap.
	/// </summary>
	public Camera main;

	/// <summary>
	/// Base sprite names for the atlas. Build copies this list before adding the weapon and
	/// numbered names, so the static list stays unchanged between scenes.
	/// </summary>
	static readonly List<string> SpriteNames = new List<string> { "FlagDown", "BunnyScreen", "CompletedScreen",
		"MiniMapBunny", "Squirrel", "SquirrelKill", "Catapult0", "Catapult1", "Catapult2" };
	/// <summary>
	/// The sprite collection that every sprite from Sprite and Animated is given. Build creates it
	/// first because those helpers read it.
	/// </summary>
	tk2dSpriteCollectionData atlas;

	/// <summary>A fresh scene of the selected location and level, with these weapons reached, after its first frame.</summary>
	public static GameScene Load(int location, int level, params WeaponTypes[] reached) { return Load(location, level, reached, new WeaponTypes[0]); }

	/// <summary>
	/// The order matters: the level selection and the weapon registries are written before Build,
	/// so the plist setup in the first frame sees them. Weapons in reached go to WeaponsInfo and
	/// those in bought go to StoreRegistry. The params overload passes an empty bought array.
	/// </summary>
	public static GameScene Load(int location, int level, WeaponTypes[] reached, WeaponTypes[] bought)
	{
		Host.Fresh();
		LevelRegistry.SetSelectedLevel(location, level);
		foreach (WeaponTypes weapon in reached)
			WeaponsInfo.SetWeaponReached(weapon);
		foreach (WeaponTypes weapon in bought)
			StoreRegistry.SetWeaponPurchased(weapon);
		GameScene scene = new GameScene();
		scene.Build();
		// PlistLoader reads the plist in the first frame's Start and sets the level up.
		EngineHost.Step(0.02f);
		return scene;
	}

	/// <summary>
	/// Makes a named GameObject with an optional parent and a local x offset; y and z stay 0. The
	/// parent is set before localPosition, so x counts from the parent. For example, PointPosition
	/// sits 100 to the right of Pivot.
	/// </summary>
	static GameObject Go(string name, Transform parent = null, float x = 0f)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, 0f, 0f);
		return g;
	}

	/// <summary>
	/// A new GameObject with one component of type T, and that component is returned.
	/// </summary>
	static T Add<T>(string name, Transform parent = null) where T : Component { return Go(name, parent).AddComponent<T>(); }

	/// <summary>
	/// Makes count transforms named name0, name1 and so on, spaced 60 apart along x under parent.
	/// For example, Points("Mask", 6, plank) gives Mask0 to Mask5 at x 0, 60, 120, 180, 240 and
	/// 300; a test later finds "Mask0" by name.
	/// </summary>
	static Transform[] Points(string name, int count, Transform parent = null)
	{
		return Enumerable.Range(0, count).Select(i => Go(name + i, parent, i * 60f).transform).ToArray();
	}

	/// <summary>
	/// Adds a Renderer and a tk2dSprite to the object and points the sprite at the shared atlas.
	/// Label relies on that Renderer being there when it disables it.
	/// </summary>
	tk2dSprite Sprite(GameObject g)
	{
		g.AddComponent<Renderer>();
		tk2dSprite sprite = g.AddComponent<tk2dSprite>();
		sprite.Collection = atlas;
		return sprite;
	}

	tk2dSprite Sprite(string name, Transform parent = null) { return Sprite(Go(name, parent)); }

	/// <summary>
	/// Passes the component's GameObject to EngineHost.MakePrefab and returns the same component,
	/// so the call can sit inside an assignment.
	/// </summary>
	T Prefab<T>(T component) where T : Component
	{
		EngineHost.MakePrefab(component.gameObject);
		return component;
	}

	/// <summary>
	/// Notification labels start with their renderer disabled. The play-loop test checks that each
	/// label's renderer becomes enabled when its notification is due, so this starting state is
	/// what makes those checks mean something.
	/// </summary>
	NotificationLabel Label(string name)
	{
		GameObject g = Go(name);
		Sprite(g).renderer.enabled = false;
		return g.AddComponent<NotificationLabel>();
	}

	/// <summary>
	/// A GUI page. Shown reads whether its GameObject is active.
	/// </summary>
	GUIManager Page(string name) { return Add<GUIManager>(name); }

	TextMesh Text(string name, Transform parent) { return Add<TextMesh>(name, parent); }

	/// <summary>
	/// An animated sprite whose tk2dSpriteAnimation holds only clips with these names. The zombie
	/// gets walk, eat, death and idle; the squirrel gets idle.
	/// </summary>
	tk2dAnimatedSprite Animated(string name, Transform parent, params string[] clips)
	{
		GameObject g = Go(name, parent);
		g.AddComponent<Renderer>();
		tk2dAnimatedSprite sprite = g.AddComponent<tk2dAnimatedSprite>();
		sprite.Collection = atlas;
		sprite.anim = g.AddComponent<tk2dSpriteAnimation>();
		sprite.anim.clips = clips.Select(n => new tk2dSpriteAnimationClip { name = n }).ToArray();
		return sprite;
	}

	/// <summary>
	/// Steps in order: the atlas, the cameras and Floor, the controllers, the notifications, the
	/// view, the catapult and bunny, scrolling, the pools, GameController's references, the
	/// PlistLoader, and last the prefabs. Everything is in place before Load steps the first frame.
	/// </summary>
	void Build()
	{
		List<string> names = new List<string>(SpriteNames);
		// w++ visits every enum value from Axe up to BurningAccordeon. Each adds its own name and
		// "Icon" plus that name; for example, Bomb adds "Bomb" and "IconBomb", which the first
		// test expects on the bomb's icon.
		for (WeaponTypes w = WeaponTypes.Axe; w <= WeaponTypes.BurningAccordeon; w++) {
			names.Add(w.ToString());
			names.Add("Icon" + w);
		}
		// Six numbered Label and MiniMap names, from Label0 to Label5 and from MiniMap0 to
		// MiniMap5.
		for (int i = 0; i < 6; i++) {
			names.Add("Label" + i);
			names.Add("MiniMap" + i);
		}
		atlas = Prefab(Add<tk2dSpriteCollectionData>("Atlas"));
		atlas.spriteNames = names.ToArray();
		// The atlas is also registered under its asset path, so code that loads it by path gets
		// this same collection.
		EngineHost.Assets["GameElements/GameElementsAtlas_Data/data"] = atlas;

		main = Add<Camera>("Main Camera");
		// Unity's Camera.main looks up the camera with this tag.
		main.tag = "MainCamera";
		main.orthographicSize = 400f;
		// Only the name of Floor matters here; no field keeps a reference to it.
		Go("Floor");

		c = Add<Controllers>("Controllers");
		game = c.gameController = Add<GameController>("GameController");
		model = c.gameModel = Add<GameModel>("GameModel");
		view = c.gameView = Add<GameView>("GameView");
		prefabs = c.gamePrefabs = Add<GamePrefabs>("GamePrefabs");
		c.sepiaToneEffect = Add<SepiaToneEffect>("Sepia");
		c.pauseMenu = Add<PauseMenuController>("PauseMenu");
		c.pauseMenu.controllers = c;
		c.pauseMenu.labelScore = Text("Score", null);
		c.pauseMenu.labelScoreShadow = Text("ScoreShadow", null);
		c.pauseMenu.labelSquirrels = Text("Squirrels", null);
		c.pauseMenu.labelSquirrelsShadow = Text("SquirrelsShadow", null);

		// Notifications.
		PlayerNotifications notifications = c.playerNotifications = Add<PlayerNotifications>("Notifications");
		notifications.labelZombiesAreComing = Label("ZombiesAreComing");
		notifications.labelLastWavePt1 = Label("LastWave1");
		notifications.labelLastWavePt2 = Label("LastWave2");
		notifications.labelWave = Label("Wave");
		notifications.labelWaveNumber = Label("WaveNumber");
		// This is the tk2dSprite that Label already added to the WaveNumber object, not a new
		// sprite.
		notifications.labelWaveNumberSprite = notifications.labelWaveNumber.GetComponent<tk2dSprite>();

		// The view: camera bounds, planks, bar, positions.
		view.controllers = c;
		view.mainCamera = main;
		view.cameraWeaponsSelection = Add<Camera>("WeaponsSelectionCamera");
		view.guiGameCamera = Add<Camera>("GuiGameCamera");
		// An empty array, not null, so code that loops over the swipe positions finds nothing to
		// do.
		view.swipePositions = new Transform[0];
		view.labelLevelNumber = Text("LevelNumber", null);
		view.miniMapZone = Go("MiniMapZone").transform;
		// The camera bounds are children of the main camera, so they move and zoom with it.
		view.cameraLeft = Go("CameraLeft", main.transform).transform;
		view.cameraRight = Go("CameraRight", main.transform).transform;
		view.greenBar = Go("GreenBar").transform;
		view.flagStartPosition = Go("FlagStart", Go("ProgressBar").transform).transform;
		view.weaponsInventoryPlank = Go("WeaponsInventoryPlank").transform;
		view.weaponsTablePlank = Go("WeaponsTablePlank").transform;
		view.catapultVisualsPosition = Go("CatapultVisualsPosition").transform;
		view.catapultPosition = Go("CatapultPosition").transform;
		view.zombiesContainer = Go("Zombies").transform;
		view.backgroundStartPosition = Go("BackgroundStart").transform;
		// The squirrels start at x 300, the graves at x 10000 and the boss at x 5000. The
		// play-loop test expects its first spawned zombie to stand beyond x 10000, the graves' x.
		view.squirrelsStartPosition = Go("SquirrelsStart", null, 300f).transform;
		view.squirrelStartPositionGUI = Go("SquirrelsGUIStart").transform;
		view.graveStartPosition = Go("GravesStart", null, 10000f).transform;
		view.bossPosition = Go("BossPosition", null, 5000f).transform;
		view.coinsWaypoint = Go("CoinsWaypoint").transform;
		view.gameElements = Go("GameElements").transform;

		// The catapult, the bunny and what draws them.
		CatapultController catapult = c.catapultController = Add<CatapultController>("Catapult");
		catapult.gameObject.AddComponent<AudioSource>();
		catapult.controllers = c;
		catapult.catapult = catapult.gameObject;
		catapult.catapultContainer = Go("CatapultContainer").transform;
		catapult.catapultVisualsContainer = Go("CatapultVisualsContainer").transform;
		catapult.circle = Sprite("Circle").gameObject;
		catapult.miniMapBunny = Sprite("MiniMapBunny").gameObject;
		catapult.bunnyMaxPos = Go("BunnyMaxPos").transform;
		DragBunnyCS bunny = c.dragBunnyCS = Add<DragBunnyCS>("Bunny");
		bunny.gameObject.AddComponent<Rigidbody>();
		// The bunny's Animation is added to the bunny's object, and the catapult holds it as
		// bunnyAnimation along with that object as bunnyContainer.
		catapult.bunnyAnimation = bunny.gameObject.AddComponent<Animation>();
		catapult.bunnyContainer = bunny.gameObject;
		// The bunny shares the catapult's BunnyMaxPos transform; its minimum sits 300 to the left
		// at x -300.
		bunny.bunnyMaxPos = catapult.bunnyMaxPos;
		bunny.bunnyMinPos = Go("BunnyMinPos", null, -300f).transform;
		bunny.catapultController = catapult.gameObject;
		bunny.controllers = c;
		DrawCatapultRopes ropes = c.drawCatapultRopes = Add<DrawCatapultRopes>("Ropes");
		ropes.catapultController = catapult;
		// Four rope points; only the last is set here, to the bunny's transform.
		ropes.catapultRopePoints = new Transform[4];
		ropes.catapultRopePoints[3] = bunny.transform;
		DrawParabola parabola = c.drawParabola = Add<DrawParabola>("Parabola");
		parabola.gameObject.AddComponent<Renderer>();
		parabola.controllers = c;
		parabola.pivotPoint = Go("Pivot").transform;
		// The point is a child of Pivot, 100 along x, so it turns with the pivot.
		parabola.pointPosition = Go("PointPosition", parabola.pivotPoint, 100f).transform;
		parabola.container = Go("ParabolaContainer").transform;
		parabola.arrow = Go("Arrow").transform;
		parabola.arrowRenderer = parabola.arrow.gameObject.AddComponent<Renderer>();

		// Scrolling and zoom.
		c.sceneMove = Add<SceneMove>("SceneMove");
		c.sceneMove.controllers = c;
		c.scrollLevel = Add<ScrollLevel>("ScrollLevel");
		c.scrollLevel.controllers = c;
		// ScrollLevel is given the same SceneMove that is stored in c.sceneMove.
		c.scrollLevel.sceneMove = c.sceneMove;
		c.pinchZoom = Add<PinchZoom>("PinchZoom");
		c.pinchZoom.controllers = c;
		c.levelObjects = Add<LevelObjects>("LevelObjects");
		c.levelObjects.controllers = c;
		c.levelObjects.levelPosition = Go("LevelPosition").transform;
		// LevelObjects and the view share one GameElements object.
		c.levelObjects.gameElements = view.gameElements.gameObject;

		// Pools, filled when the weapons are chosen.
		c.objectPool = Add<Pools>("Pools");
		// Six pools as children of Pools, one per weapon bar slot. After the axe and bomb are
		// chosen, the second test expects pool 0 to hold the axe, pool 1 the bomb and pool 2 no
		// prefab.
		c.objectPool.pools = Enumerable.Range(0, 6).Select(i => Add<ObjectPool>("Pool" + i, c.objectPool.transform)).ToArray();
		foreach (ObjectPool pool in c.objectPool.pools) {
			pool.createOnStart = false;
			pool.controllers = c;
		}

		// GameController's own references.
		game.controllers = c;
		// Zombie spawning is on; the play-loop test depends on zombies appearing at the event
		// times.
		game.allowSpawnZombies = true;
		// The inspector keeps a public array field as an empty array.
		game.zombieAIs = new ZombieAI[0];
		game.guiGame = Page("GuiGame");
		game.guiPause = Page("GuiPause");
		game.guiGameOver = Page("GuiGameOver");
		game.guiInfo = Page("GuiInfo");
		game.guiStory = Page("GuiStory");
		game.guiLevelComplete = Page("GuiLevelComplete");
		// ScoreTexts sits on the completion page and starts disabled. The completion test finds
		// its coin text still empty 0.1 s after the page is shown, and filled in five seconds
		// later.
		ScoreTexts score = game.scoreTextsLevelComplete = game.guiLevelComplete.gameObject.AddComponent<ScoreTexts>();
		game.guiLevelComplete.gameObject.AddComponent<AudioSource>();
		score.enabled = false;
		score.isCompleteScreen = true;
		score.controllers = c;
		Transform page = game.guiLevelComplete.transform;
		score.scoreText = Text("ScoreText", page);
		score.scoreTextShadow = Text("ScoreTextShadow", page);
		score.squirrelsText = Text("SquirrelsText", page);
		score.squirrelsTextShadow = Text("SquirrelsTextShadow", page);
		score.coinsText = Text("CoinsText", page);
		score.coinsTextShadow = Text("CoinsTextShadow", page);
		score.zombiesText = Text("ZombiesText", page);
		score.zombiesTextShadow = Text("ZombiesTextShadow", page);
		score.buttons = Go("Buttons", page).transform;
		// The buttons start 500 below the page. The completion test expects them at y 0 once the
		// numbers have finished counting up.
		score.buttons.localPosition = new Vector3(0f, -500f, 0f);
		game.coinsText = Text("CoinsText", game.guiGame.transform);
		game.infoTitle = Text("InfoTitle", game.guiInfo.transform);
		// InfoDescription keeps its capital I, as the field is declared.
		game.InfoDescription = Text("InfoDescription", game.guiInfo.transform);
		game.infoImage = Sprite("InfoImage", game.guiInfo.transform);
		game.storyText = Text("StoryText", game.guiStory.transform);
		game.soundOnOffButtonSprite = Sprite("SoundOnOff", game.guiPause.transform);
		game.mapCamera = Add<Camera>("MapCamera").gameObject;
		game.mapGUICamera = Add<Camera>("MapGuiCamera");
		game.gameGUICamera = view.guiGameCamera;
		game.weaponsSelectionCamera = view.cameraWeaponsSelection;
		game.mapCameraElements = Go("MapCameraElements").transform;
		game.notificationLabels = Go("NotificationLabels").transform;
		game.musicAudioSource = Add<AudioSource>("Music");
		game.soundsEffectSource = Add<AudioSource>("SoundEffects");
		game.hitGroundEffect = Add<AudioSource>("HitGround");
		game.chipNDalePlaceholder = Go("ChipNDalePlaceholder", null, -500f).transform;
		game.buttonSkip = Go("ButtonSkip");
		game.fpsCounter = Go("FpsCounter");
		game.buttonPause = Go("ButtonPause").transform;
		// Six masks and six icon positions, 60 apart on the inventory plank, match the six pools.
		// The table offers 20 slots.
		game.masks = Points("Mask", 6, view.weaponsInventoryPlank);
		game.weaponIconPositions = Points("WeaponIconPosition", 6, view.weaponsInventoryPlank);
		game.weaponsSelectTablePositions = Points("TablePosition", 20, view.weaponsTablePlank);

		// The loader is added last among the scene objects. BuildPrefabs still runs before the
		// first frame, because Load steps only after Build returns.
		PlistLoader loader = Add<PlistLoader>("PlistLoader");
		loader.isGameScene = true;
		loader.controllers = c;
		c.plistLoader = loader;

		BuildPrefabs();
	}

	/// <summary>
	/// Creates each prefab once and passes it to MakePrefab. The result is either set on a
	/// GamePrefabs field or put into EngineHost.Assets under the path that loading code asks for.
	/// Several paths or array slots can share one prefab.
	/// </summary>
	void BuildPrefabs()
	{
		prefabs.flag = Prefab(Sprite("Flag")).gameObject;
		prefabs.squirrelGUI = Prefab(Sprite("SquirrelGUI")).gameObject;

		GameObject icon = Go("WeaponIcon");
		Sprite(icon);
		// The button's target is its own object and its message name is OnClickButton, the same
		// message Click sends. The second test later sees this name changed to SelectWeapon once
		// the game starts.
		tk2dButtonSelectWeapon button = icon.AddComponent<tk2dButtonSelectWeapon>();
		button.targetObject = icon;
		button.messageName = "OnClickButton";
		prefabs.weaponIcon = Prefab(icon.AddComponent<WeaponSelectionButton>()).gameObject;

		Grave grave = Add<Grave>("Grave");
		grave.gameObject.AddComponent<AudioSource>();
		grave.graveAnimation = grave.gameObject.AddComponent<Animation>();
		prefabs.grave = Prefab(grave).gameObject;

		HealthBar bar = Add<HealthBar>("HealthBar");
		bar.greenBar = Go("Green", bar.transform).transform;
		bar.greenBarRenderer = bar.greenBar.gameObject.AddComponent<Renderer>();
		bar.redBarRenderer = Go("Red", bar.transform).AddComponent<Renderer>();
		prefabs.healthBar = Prefab(bar).gameObject;

		CatapultParts parts = Add<CatapultParts>("CatapultVisuals");
		Transform p = parts.transform;
		parts.loadedAmmo = Sprite("LoadedAmmo", p).gameObject;
		parts.catapultSpoon = Go("Spoon", p);
		parts.catapultCogWheel1 = Go("CogWheel1", p);
		parts.catapultCogWheel2 = Go("CogWheel2", p);
		parts.triangle = Go("Triangle", p);
		parts.rope1Pos1 = Go("Rope1Pos1", p).transform;
		parts.rope1Pos2 = Go("Rope1Pos2", p).transform;
		parts.rope2Pos1 = Go("Rope2Pos1", p).transform;
		parts.flame = Add<ParticleEmitter>("Flame", p);
		// Three catapult visual slots share one prefab; Prefab is applied once and the array
		// repeats the same object. The destroyed catapult below follows the same pattern.
		prefabs.catapultVisualsPrefabs = new[] { Prefab(parts).gameObject, parts.gameObject, parts.gameObject };
		GameObject wreck = Go("CatapultDestroyed");
		EngineHost.MakePrefab(wreck);
		prefabs.catapultsDestroyed = new[] { wreck, wreck, wreck };

		// Twenty slots indexed by the weapon type's value minus one. Only the Axe and Bomb slots
		// are filled, so the tests choose only those two weapons.
		prefabs.weaponPrefabs = new GameObject[20];
		prefabs.weaponPrefabs[(int)WeaponTypes.Axe - 1] = Prefab(Add<Axe>("WeaponAxe")).gameObject;
		prefabs.weaponPrefabs[(int)WeaponTypes.Bomb - 1] = Prefab(Add<Bomb>("WeaponBomb")).gameObject;

		Coin coin = Add<Coin>("Coin");
		coin.gameObject.AddComponent<Rigidbody>();
		coin.gameObject.AddComponent<AudioSource>();
		coin.sprite = Sprite("CoinSprite", coin.transform);
		coin.glow = Go("Glow", coin.transform).transform;
		// A 40 by 40 collider gives the coin test a target for its tap at the coin's screen point.
		coin.gameObject.AddComponent<BoxCollider>().size = new Vector3(40, 40, 1);
		coin.gameObject.AddComponent<CoinButton>().coin = coin;
		prefabs.coin = Prefab(coin).gameObject;

		Parallax background = Add<Parallax>("Background");
		background.layers = new GameObject[0];
		background.backgroundCenter = Go("Center", background.transform, 1000f);
		background.miniMapbackground = Sprite("MiniMapBackground", background.transform);
		background.heightAdjust = 20;
		// The same background prefab goes under five paths, Background0 to Background4, inside the
		// offline directory.
		for (int i = 0; i < 5; i++)
			EngineHost.Assets[AssetBundleNames.OFFLINE_DIR + "LevelBackgrounds/Background" + i] = Prefab(background).gameObject;

		ChipNDaleAI chip = Add<ChipNDaleAI>("ChipNDale");
		chip.chipNDaleAnimation = chip.gameObject.AddComponent<Animation>();
		chip.squirrelStretcherPosition = Go("Stretcher", chip.transform).transform;
		EngineHost.Assets["GameElements/ChipNDale"] = Prefab(chip).gameObject;

		GameObject squirrel = Go("Squirrel");
		squirrel.AddComponent<AudioSource>();
		// The squirrel's animated sprite is a child with one idle clip; the squirrel object itself
		// carries the AudioSource.
		Animated("SquirrelSprite", squirrel.transform, "idle");
		EngineHost.MakePrefab(squirrel);
		EngineHost.Assets["AndroidAssets/AndroidZombies/SquirrelAndroid"] = squirrel;

		BossAI boss = Add<BossAI>("Boss");
		boss.gameObject.AddComponent<AudioSource>();
		boss.bossAnimation = boss.gameObject.AddComponent<Animation>();
		boss.headHitSlot1 = Sprite("HeadHit1", boss.transform);
		boss.headHitSlot2 = Sprite("HeadHit2", boss.transform);
		boss.bodyHitSlot1Front = Sprite("BodyHit1Front", boss.transform);
		boss.bodyHitSlot2Front = Sprite("BodyHit2Front", boss.transform);
		boss.bodyHitSlot1Back = Sprite("BodyHit1Back", boss.transform);
		boss.bodyHitSlot2Back = Sprite("BodyHit2Back", boss.transform);
		boss.flames = Add<ParticleEmitter>("Flames", boss.transform);
		boss.circle = Go("Circle", boss.transform);
		boss.zombieParts = new tk2dSprite[0];
		boss.headParts = new Transform[0];
		// The boss is registered under one path, built from the JohnyRedHood zombie type followed
		// by "Boss".
		EngineHost.Assets["GameBosses/" + ZombieTypes.JohnyRedHood + "Boss"] = Prefab(boss).gameObject;

		ZombieAI zombie = Add<ZombieAI>("Zombie");
		zombie.gameObject.AddComponent<AudioSource>();
		zombie.zombieAnimation = zombie.gameObject.AddComponent<Animation>();
		// The Animation's default clip is named with ZombieAnimationNames.walk.
		zombie.zombieAnimation.clip = new AnimationClip { name = ZombieAnimationNames.walk };
		zombie.zombieAnimatedSprite = Animated("ZombieSprite", zombie.transform, "walk", "eat", "death", "idle");
		zombie.headHitSlot1 = Sprite("HeadHit1", zombie.transform);
		zombie.headHitSlot2 = Sprite("HeadHit2", zombie.transform);
		zombie.bodyHitSlot1Front = Sprite("BodyHit1Front", zombie.transform);
		zombie.bodyHitSlot2Front = Sprite("BodyHit2Front", zombie.transform);
		zombie.bodyHitSlot1Back = Sprite("BodyHit1Back", zombie.transform);
		zombie.bodyHitSlot2Back = Sprite("BodyHit2Back", zombie.transform);
		zombie.flames = Add<ParticleEmitter>("Flames", zombie.transform);
		zombie.redCircle = Go("RedCircle", zombie.transform);
		zombie.carryingArm = Go("Arm", zombie.transform).transform;
		zombie.zombieParts = new tk2dSprite[0];
		zombie.headParts = new Transform[0];
		Prefab(zombie);
		// Every zombie type's path first gets the normal zombie. The four types below are then
		// overwritten with the large prefab, so that loop must run after this one.
		foreach (ZombieTypes type in Enum.GetValues(typeof(ZombieTypes)))
			EngineHost.Assets["GameZombies/" + type] = zombie.gameObject;
		// Mini-bosses are the large kind.
		ZombieAI large = (ZombieAI)UnityEngine.Object.Instantiate(zombie);
		large.isLarge = true;
		large.name = "LargeZombie";
		Prefab(large);
		foreach (ZombieTypes type in new[] { ZombieTypes.InertBert, ZombieTypes.Chompsky, ZombieTypes.CreepyMcCreep, ZombieTypes.ShotgunStopper })
			EngineHost.Assets["GameZombies/" + type] = large.gameObject;
	}

	/// <summary>
	/// Finds the icon whose button carries this weapon as its message and is enabled. First throws
	/// when no icon matches, so a test that asks for a missing icon fails at this point.
	/// </summary>
	public WeaponSelectionButton Icon(WeaponTypes weapon)
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(WeaponSelectionButton)).Cast<WeaponSelectionButton>()
			.First(b => b.GetComponent<tk2dButtonSelectWeapon>().message == weapon && b.GetComponent<tk2dButtonSelectWeapon>().enabled);
	}

	/// <summary>The icon's button sends its message, then the icon travels for a second.</summary>
	public void Click(WeaponTypes weapon)
	{
		// The weapon is passed as the message argument, as the button would pass it.
		Icon(weapon).gameObject.SendMessage("OnClickButton", weapon);
		Host.Run(1f);
	}

	/// <summary>Chooses these weapons and starts the game with them.</summary>
	public void Begin(params WeaponTypes[] weapons)
	{
		foreach (WeaponTypes weapon in weapons)
			Click(weapon);
		// Starts the game with whatever is in the bar, then runs one 0.02 s frame.
		game.BeginGameAfterSelection();
		EngineHost.Step(0.02f);
	}

	/// <summary>
	/// The failure message joins the recorded errors with newlines, so a failing test shows all of
	/// them.
	/// </summary>
	public void NoErrors() { Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors)); }

	public Coin NewCoin()
	{
		// A coin cloned from the prefab at x 500 and given the controllers through Init, since no
		// controller spawned it.
		Coin coin = ((GameObject)UnityEngine.Object.Instantiate(prefabs.coin, new Vector3(500f, 0f, 0f), Quaternion.identity)).GetComponent<Coin>();
		coin.Init(c);
		return coin;
	}

	/// <summary>
	/// A page counts as shown when its GameObject is active.
	/// </summary>
	public bool Shown(GUIManager page) { return page.gameObject.active; }

	/// <summary>
	/// How many live objects carry a component of type T, counted with FindObjectsOfType.
	/// </summary>
	public int Count<T>() where T : Component { return UnityEngine.Object.FindObjectsOfType(typeof(T)).Length; }
}

/// <summary>
/// Every test loads its own scene with GameScene.Load before it checks anything.
/// </summary>
public class GameTests
{
	[Fact]
	public void LevelIsSetUpFromThePlist()
	{
		// Location 0, level 6 (zero-based), with Axe and Bomb reached and Torch bought.
		GameScene s = GameScene.Load(0, 6, new[] { WeaponTypes.Axe, WeaponTypes.Bomb }, new[] { WeaponTypes.Torch });
		s.NoErrors();
		LevelInfo level = s.model.currentLevel;
		// Level 6 of location 0: 60+6*10 seconds, three waves at 120-120*0.8, 120-120*0.64, ...
		Assert.Equal(120, level.GetGameLength());
		Assert.Equal(3, level.GetWavesAmount());
		Assert.Equal(new[] { 24f, 43f, 70f }, new[] { level.GetWaveTime(0), level.GetWaveTime(1), level.GetWaveTime(2) });
		Assert.Equal(2, level.GetGravesAmount());
		// 12 events every 10 s, 2+3+4 wave zombies, one mini-boss (only one is listed).
		Assert.Equal(22, level.GetZombieEventsAmount());
		// The events come sorted by time: each one's time is the first whole second it has arrived by.
		List<int> times = new List<int>();
		List<ZombieTypes> zombies = new List<ZombieTypes>();
		for (int i = 0; i < level.GetZombieEventsAmount(); i++) {
			// Probing at t + 0.5 for t from 0 to 199 covers the 120 s level. First throws if an
			// event never arrives in that range.
			times.Add(Enumerable.Range(0, 200).First(t => level.HasCurrentEventArrived(t + 0.5f)));
			zombies.Add(level.GetCurrentEventsZombie());
			// SetNextEvent moves on, so the next pass reads the following event's time and zombie.
			level.SetNextEvent();
		}
		Assert.Equal(times.OrderBy(t => t), times);
		Assert.Equal(120, times.Last());
		// The one listed mini-boss comes at 120/(3+1)*0.7 = 21.
		Assert.Equal(ZombieTypes.InertBert, zombies[times.IndexOf(21)]);
		Assert.Equal(16, s.game.zombiePlistInfo.Count);

		// Init: catapult, background, flags, weapon table, paused for the choice.
		Assert.NotNull(s.game.catapultVisuals.GetComponent<CatapultParts>());
		Assert.Same(s.c.catapultController.catapultParts.loadedAmmo, s.c.catapultController.activeProjectile);
		Assert.NotNull(s.view.parralax);
		// Three cloned flags, the same count as the three waves asserted above.
		Assert.Equal(3, GameObject.FindObjectsOfType(typeof(tk2dSprite)).Count(o => o.name == "Flag(Clone)"));
		// The table lists the reached weapons, then the bought one, then an empty slot.
		Assert.Equal(new[] { WeaponTypes.Axe, WeaponTypes.Bomb, WeaponTypes.Torch, WeaponTypes.None }, s.game.weaponsTable.Take(4));
		Assert.Equal("IconBomb", s.Icon(WeaponTypes.Bomb).GetComponent<tk2dSprite>().GetSpriteName());
		Assert.True(s.model.isGamePaused);
		Assert.True(s.Shown(s.game.guiGame));
		Assert.False(s.Shown(s.game.guiPause));
		// The label shows 7 for the zero-based level 6.
		Assert.Equal("7", s.view.labelLevelNumber.text);
		// Unity's == treats a destroyed object as null, which Assert.Null would not. The same
		// comparison is used again later for the plank and the coins.
		Assert.True(s.game.buttonSkip == null);
	}

	[Fact]
	public void ChosenWeaponsBecomeGameButtonsAndTheGameStarts()
	{
		// Location 0, level 2, with the axe and the bomb reached.
		GameScene s = GameScene.Load(0, 2, WeaponTypes.Axe, WeaponTypes.Bomb);
		s.Click(WeaponTypes.Axe);
		s.Click(WeaponTypes.Bomb);
		// After two clicks, the bomb sits in the bar at icon position 1, next to the axe in
		// position 0.
		Assert.Equal(WeaponButtonStates.InWeaponsBar, s.Icon(WeaponTypes.Bomb).weaponButtonState);
		Assert.Equal(s.game.weaponIconPositions[1].position.x, s.Icon(WeaponTypes.Bomb).transform.position.x);
		// Back to the table: its first free slot is the one the axe left.
		s.Click(WeaponTypes.Bomb);
		Assert.Equal(WeaponButtonStates.InSelectionTable, s.Icon(WeaponTypes.Bomb).weaponButtonState);
		Assert.Equal(new[] { WeaponTypes.Bomb, WeaponTypes.None }, s.game.weaponsTable.Take(2));
		Assert.Equal(new[] { WeaponTypes.Axe, WeaponTypes.None }, s.game.weaponsInventory.Take(2));
		// Fewer weapons chosen than there are: nothing starts.
		s.game.BeginGameAfterSelection();
		Assert.True(s.model.isGamePaused);
		Assert.False(s.model.selectedWeapons);

		// Begin clicks the bomb once more, which moves it back into the bar, and then starts the
		// game.
		s.Begin(WeaponTypes.Bomb);
		s.NoErrors();
		Assert.True(s.model.selectedWeapons);
		Assert.False(s.model.isGamePaused);
		Assert.Equal("WeaponAxe", s.c.objectPool.pools[0].prefab.name);
		Assert.Equal("WeaponBomb", s.c.objectPool.pools[1].prefab.name);
		Assert.Equal(10, s.c.objectPool.pools[1].poolObjects.Length);
		Assert.Null(s.c.objectPool.pools[2].prefab);
		Assert.Equal("SelectWeapon", s.Icon(WeaponTypes.Axe).GetComponent<tk2dButtonSelectWeapon>().messageName);
		// The first mask has been reparented under the axe's icon.
		Assert.Same(s.Icon(WeaponTypes.Axe).transform, GameObject.Find("Mask0").transform.parent);
		Assert.False(s.game.weaponIconPositions[2].gameObject.active);
		Assert.True(s.game.weaponIconPositions[1].gameObject.active);
		Assert.Equal(WeaponTypes.Axe, s.c.catapultController.selectedWeapon);
		// A bar button now selects its weapon in the catapult.
		tk2dButtonSelectWeapon bomb = s.Icon(WeaponTypes.Bomb).GetComponent<tk2dButtonSelectWeapon>();
		// Sends the button's message to its target, as the button itself would.
		bomb.targetObject.SendMessage(bomb.messageName, bomb.message);
		Assert.Equal(WeaponTypes.Bomb, s.c.catapultController.selectedWeapon);
		// FinalizeGameStart: the helper, the graves, the squirrels and the boss; the table is gone.
		Assert.NotNull(s.c.chipNDaleAI);
		Assert.Equal(2, s.Count<Grave>());
		Assert.Equal(5, s.view.squirrelsPositions.Length);
		Assert.NotNull(s.game.bossAI);
		Assert.True(s.view.weaponsTablePlank == null);
		Assert.True(s.view.cameraWeaponsSelection.enabled);
	}

	[Fact]
	public void TheFirstLevelShowsTheBunnyTutorialBeforeStarting()
	{
		GameScene s = GameScene.Load(0, 0, WeaponTypes.Axe);
		s.Begin(WeaponTypes.Axe);
		// Level 0 opens the info page with the catapult tutorial and stays paused, with no boss
		// yet.
		Assert.True(s.game.tutorial);
		Assert.True(s.Shown(s.game.guiInfo));
		Assert.Equal("Catapult", s.game.infoTitle.text);
		Assert.True(s.model.isGamePaused);
		Assert.Null(s.game.bossAI);

		// Continuing closes the tutorial. One frame later the game page is back, the game runs and
		// the boss exists.
		s.game.OnInfoContinue();
		EngineHost.Step(0.02f);
		s.NoErrors();
		Assert.False(s.game.tutorial);
		Assert.True(s.Shown(s.game.guiGame));
		Assert.False(s.model.isGamePaused);
		Assert.NotNull(s.game.bossAI);
	}

	[Fact]
	public void PlayLoopAnnouncesWavesSpawnsZombiesReloadsAndSendsTheBoss()
	{
		// Level 2 of location 0: 80 s, waves at 16 and 28, events at 10, 11 (wave), 20, 23 (wave), 28 (mini-boss), 30, ...
		GameScene s = GameScene.Load(0, 2, WeaponTypes.Axe);
		s.Begin(WeaponTypes.Axe);
		PlayerNotifications notes = s.c.playerNotifications;
		// The axe starts reloading from zero. Half a second later its reload time reads 0.5, its
		// mask is scaled to 0.5 and the catapult holds no weapon.
		s.game.SetCurrentReloadTimeZero(WeaponTypes.Axe);
		Host.Run(0.5f, 0.05f);
		Assert.Equal(0.5f, s.game.weaponCurrentReloadTime[WeaponTypes.Axe], 2);
		Assert.Equal(0.5f, s.game.weaponMasks[0].mask.localScale.y, 1);
		Assert.Equal(WeaponTypes.None, s.c.catapultController.selectedWeapon);
		Assert.False(notes.labelZombiesAreComing.renderer.enabled);
		// At 5.5 s the warning is showing and the reloaded axe is back in the catapult.
		Host.Run(5f, 0.05f);
		Assert.True(notes.labelZombiesAreComing.renderer.enabled);
		// Reloaded, the weapon is back in the catapult.
		Assert.Equal(WeaponTypes.Axe, s.c.catapultController.selectedWeapon);
		Assert.Equal(0f, s.game.weaponMasks[0].mask.localScale.y, 1);
		Assert.Equal(0, s.Count<ZombieAI>());

		// At 10.5 s the event at 10 has put exactly one zombie under the zombies container.
		Host.Run(5f, 0.05f);
		ZombieAI zombie = (ZombieAI)GameObject.FindObjectsOfType(typeof(ZombieAI)).Single();
		Assert.Same(s.view.zombiesContainer, zombie.transform.parent);
		Assert.True(zombie.transform.position.x > 10000f);
		Assert.Equal(1, s.model.zombiesOnField);
		Assert.Equal(0, s.model.currentWave);

		// At 16.5 s the game has passed the first wave at 16; the wave label shows and a flag has
		// switched to FlagDown.
		Host.Run(6f, 0.05f);
		Assert.Equal(1, s.model.currentWave);
		Assert.True(notes.labelWave.renderer.enabled);
		Assert.Equal("FlagDown", GameObject.Find("Flag(Clone)").GetComponent<tk2dSprite>().GetSpriteName());
		Assert.False(notes.labelLastWavePt1.renderer.enabled);
		// At 33.5 s the game has passed the second and last wave at 28, so the last-wave label
		// shows.
		Host.Run(17f, 0.05f);
		Assert.Equal(2, s.model.currentWave);
		Assert.True(notes.labelLastWavePt1.renderer.enabled);
		Assert.Equal(1, s.game.zombieAIs.Skip(4).Count(z => z != null));
		s.NoErrors();

		Assert.Equal(BossBehaviours.IdleWait, s.game.bossAI.bossBehaviour);
		// At 80.5 s the 80 s level is over while zombies remain. The boss walks to the catapult
		// and the progress bar is full.
		Host.Run(47f, 0.05f);
		Assert.False(s.game.IsTimeLeft());
		Assert.True(s.model.zombiesOnField > 0);
		Assert.Equal(BossBehaviours.WalkToCatapult, s.game.bossAI.bossBehaviour);
		Assert.Equal(s.view.greenBarFullX, s.view.greenBar.localPosition.x, 0);
		s.NoErrors();
	}

	[Fact]
	public void CollectedCoinsFlyToTheCounterAndCountUpTo1200()
	{
		GameScene s = GameScene.Load(0, 2, WeaponTypes.Axe);
		// The wallet starts at 1000, so the counter is expected to read 1000 plus what this coin
		// gives.
		CoinsManager.SetCoins(1000);
		Coin coin = s.NewCoin();
		Coin left = s.NewCoin();
		// The second coin sits 300 further right, out of reach of the tap.
		left.transform.position += new Vector3(300f, 0f, 0f);
		// A tap on the coin, and the finger lifted away.
		Vector3 tap = s.main.WorldToScreenPoint(coin.transform.position);
		// The mouse stays on the coin for one frame of 1/30 s, then moves off screen as if the
		// finger were lifted.
		Input.mousePosition = new Vector3(tap.x, tap.y, 0f);
		EngineHost.Step(1f / 30f);
		Input.mousePosition = new Vector3(-1000f, -1000f, 0f);
		Host.Run(4f);
		Assert.True(left != null);
		// Waits up to 600 frames of 1/30 s, which is 20 s, for the tapped coin to finish flying
		// and be destroyed.
		for (int i = 0; i < 600 && coin != null; i++)
			EngineHost.Step(1f / 30f);
		Assert.True(coin == null);
		int collected = s.model.coinsCollected;
		// The amount falls in 65 to 89. For example, 70 would make the counter read 1070.
		Assert.InRange(collected, 65, 89);
		Assert.Equal((1000 + collected).ToString(), s.game.coinsText.text);
		// The untapped coin has now been alive for at least 4 + 1.5 = 5.5 s, more than the 5 s it
		// lasts.
		Host.Run(1.5f);
		// An uncollected coin fades out and is gone after 5 s.
		Assert.True(left == null);
		Assert.Equal(collected, s.model.coinsCollected);
		s.NoErrors();

		// A dying zombie drops coins only while fewer than 1200 were collected in the level.
		ZombieAI zombie = ((GameObject)UnityEngine.Object.Instantiate(EngineHost.Assets["GameZombies/MadRusty"])).GetComponent<ZombieAI>();
		zombie.controllers = s.c;
		// At 1200 collected, ten drops make no coin; at 1199, ten drops make at least one.
		s.model.coinsCollected = 1200;
		for (int i = 0; i < 10; i++)
			zombie.DropCoins();
		Assert.Equal(0, s.Count<Coin>());
		s.model.coinsCollected = 1199;
		for (int i = 0; i < 10; i++)
			zombie.DropCoins();
		Assert.NotEqual(0, s.Count<Coin>());
	}

	[Fact]
	public void LevelCompleteAddsCoinsKeepsTheRecordUnlocksAndShowsTheNextWeapon()
	{
		// Level 4 of location 0 brings the bomb.
		GameScene s = GameScene.Load(0, 3, WeaponTypes.Axe);
		// Wallet 100, a stored record of 2 rescued squirrels, and this run's 300 coins with 2
		// rescued and 1 remaining.
		CoinsManager.SetCoins(100);
		LevelRegistry.SetRescuedSquirrels(0, 3, 2);
		s.model.coinsCollected = 300;
		s.model.squirrelsRescued = 2;
		s.model.squirrelsRemaining = 1;
		s.model.score = 4;
		s.game.SetLevelComplete();
		// 100 + 300 = 400 coins in the wallet, and the stored record becomes 3.
		Assert.Equal(400, CoinsManager.GetCoins());
		Assert.Equal(3, LevelRegistry.GetRescuedSquirrels(0, 3));
		Assert.False(LevelRegistry.IsLevelLocked(0, 4));
		Assert.True(WeaponsInfo.GetWeaponReached(WeaponTypes.Bomb));
		Assert.True(s.Shown(s.game.guiInfo));
		// The title starts with a space before the weapon's name.
		Assert.Equal(" Bomb", s.game.infoTitle.text);
		Assert.Equal(WeaponsInfo.GetTutorialText(WeaponTypes.Bomb), s.game.InfoDescription.text);
		Assert.True(s.model.isGamePaused);
		Assert.Equal(0f, s.game.musicAudioSource.volume);

		// The info page's continue button: the completion screen counts its numbers up.
		s.game.OnInfoContinue();
		Assert.True(s.Shown(s.game.guiLevelComplete));
		ScoreTexts texts = s.game.scoreTextsLevelComplete;
		Host.Run(0.1f);
		// 0.1 s in, the coin counter has not started yet.
		Assert.Equal("", texts.coinsText.text);
		Host.Run(5f);
		Assert.Equal("ZOMBIES KILLED:4", texts.zombiesText.text);
		Assert.Equal("RESCUED SQUIRRELS:3", texts.squirrelsText.text);
		Assert.Equal("coins collected:300", texts.coinsTextShadow.text);
		// 4 * 11 * 2 + 300 * 4 = 88 + 1200 = 1288.
		Assert.Equal("SCORE:" + (4 * 11 * 2 + 300 * 4), texts.scoreText.text);
		Assert.Equal(0f, texts.buttons.localPosition.y);
		s.NoErrors();
	}

	[Fact]
	public void GeneratedLevelsDrawTheLastZombieTypeTheLocationLists()
	{
		// Location 1, level 18, whose events are generated rather than listed.
		GameScene s = GameScene.Load(1, 18, WeaponTypes.Axe);
		LevelInfo level = s.model.currentLevel;
		List<ZombieTypes> zombies = new List<ZombieTypes>();
		for (int i = 0; i < level.GetZombieEventsAmount(); i++, level.SetNextEvent())
			zombies.Add(level.GetCurrentEventsZombie());
		Assert.Contains(ZombieTypes.Mmrg, zombies);
	}

	[Fact]
	public void TheLastLevelBeforeBurningAccordeonsBringsThemAndUnlockingAllReachesThem()
	{
		// Location 3, level 17, whose completion brings the burning accordeon.
		GameScene s = GameScene.Load(3, 17, WeaponTypes.Axe);
		s.game.SetLevelComplete();
		Assert.True(s.Shown(s.game.guiInfo));
		Assert.Equal(WeaponsInfo.GetTutorialText(WeaponTypes.BurningAccordeon), s.game.InfoDescription.text);
		Assert.True(WeaponsInfo.GetWeaponReached(WeaponTypes.BurningAccordeon));

		// A fresh start with no scene; UnlockAllWeapons alone must also mark the accordeon as
		// reached.
		Host.Fresh();
		WeaponsInfo.UnlockAllWeapons();
		Assert.True(WeaponsInfo.GetWeaponReached(WeaponTypes.BurningAccordeon));
	}

	[Fact]
	public void LevelEndShowsTheStoryOrTheCompletionScreenAndGameOverFollowsTheCatapult()
	{
		// No weapon on level 2, but level 1 has a story; a better record is kept.
		GameScene s = GameScene.Load(0, 1, WeaponTypes.Axe);
		LevelRegistry.SetRescuedSquirrels(0, 1, 5);
		s.model.squirrelsRescued = 1;
		s.model.squirrelsRemaining = 3;
		s.game.SetLevelComplete();
		Assert.True(s.Shown(s.game.guiStory));
		Assert.StartsWith("The Waffle brothers", s.game.storyText.text);
		// The stored record of 5 stays, since it is better than this run.
		Assert.Equal(5, LevelRegistry.GetRescuedSquirrels(0, 1));
		Assert.False(WeaponsInfo.GetWeaponReached(WeaponTypes.Bomb));

		// Neither weapon nor story: straight to the completion screen.
		s = GameScene.Load(0, 2, WeaponTypes.Axe);
		s.game.SetLevelComplete();
		Assert.True(s.Shown(s.game.guiLevelComplete));
		Assert.False(s.Shown(s.game.guiInfo));
		Assert.False(LevelRegistry.IsLevelLocked(0, 3));

		s = GameScene.Load(0, 2, WeaponTypes.Axe);
		s.Begin(WeaponTypes.Axe);
		// The game-over page appears between 2.9 and 3.1 s after the catapult is destroyed, and a
		// destroyed catapult clone is in the scene.
		s.game.DestroyCatapult();
		Host.Run(2.9f);
		Assert.False(s.Shown(s.game.guiGameOver));
		Host.Run(0.2f);
		Assert.True(s.Shown(s.game.guiGameOver));
		Assert.True(s.model.isGamePaused);
		Assert.Equal(0f, s.game.musicAudioSource.volume);
		Assert.NotNull(GameObject.Find("CatapultDestroyed(Clone)"));
		s.NoErrors();
	}

	[Fact]
	public void InGameButtons()
	{
		GameScene s = GameScene.Load(0, 2, WeaponTypes.Axe);
		s.Begin(WeaponTypes.Axe);
		s.model.score = 3;
		// An extra AudioSource on layer 17. The test expects pausing to mute it and resuming to
		// set its volume back to 1.
		AudioSource weaponSound = new GameObject("WeaponSound") { layer = 17 }.AddComponent<AudioSource>();
		s.game.OnButtonPause();
		Assert.Equal(0f, weaponSound.volume);
		Assert.True(s.Shown(s.game.guiPause));
		Assert.Equal("SCORE:3", s.c.pauseMenu.labelScore.text);
		Assert.Equal("score:3", s.c.pauseMenu.labelScoreShadow.text);
		Assert.Equal(0f, s.game.musicAudioSource.volume);
		// While paused, one second of running leaves the game's progress unchanged.
		float progress = s.model.gameProgressCurrent;
		Host.Run(1f);
		Assert.Equal(progress, s.model.gameProgressCurrent);

		s.game.ToggleSoundOnOff();
		Assert.False(SoundOnOff.GetSoundOnOff());
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal(Color.cyan, s.game.soundOnOffButtonSprite.color);
		s.game.ToggleSoundOnOff();
		Assert.Equal(1f, AudioListener.volume);
		Assert.Equal(Color.white, s.game.soundOnOffButtonSprite.color);

		s.game.OnButtonBackToGame();
		Assert.True(s.Shown(s.game.guiGame));
		Assert.False(s.Shown(s.game.guiPause));
		Assert.Equal(1f, s.game.musicAudioSource.volume);
		Assert.Equal(1f, weaponSound.volume);
		Assert.True(s.view.cameraWeaponsSelection.enabled);
		Host.Run(1f);
		// After resuming, one second moves progress on by more than 0.9.
		Assert.True(s.model.gameProgressCurrent > progress + 0.9f);

		// Pause pressed again while paused leaves for the main menu.
		s.game.OnButtonPause();
		s.game.OnButtonPause();
		EngineHost.Step(0.02f);
		// Host.Loaded holds only the main menu, and the loader records the return from the game.
		Assert.Equal(new[] { LevelNames.mainMenu }, Host.Loaded);
		Assert.True(Loader.GetIsReturningFromGame());

		s = GameScene.Load(0, 2, WeaponTypes.Axe);
		s.game.OnRestartGame();
		EngineHost.Step(0.02f);
		Assert.Equal(new[] { LevelNames.game }, Host.Loaded);
		// Restarting reloads the game scene with the same selected level, 2.
		Assert.Equal(2, LevelRegistry.GetSelectedLevel());

		s = GameScene.Load(0, 2, WeaponTypes.Axe);
		s.game.OnNextLevel();
		EngineHost.Step(0.02f);
		Assert.Equal(new[] { LevelNames.game }, Host.Loaded);
		// Next level selects 3 and unlocks it.
		Assert.Equal(3, LevelRegistry.GetSelectedLevel());
		Assert.False(LevelRegistry.IsLevelLocked(0, 3));

		// There is no level after the last one.
		s = GameScene.Load(0, LevelRegistry.levelNumer - 1, WeaponTypes.Axe);
		s.game.OnNextLevel();
		EngineHost.Step(0.02f);
		Assert.Empty(Host.Loaded);

		s = GameScene.Load(0, 2, WeaponTypes.Axe);
		s.game.OnButtonStore();
		EngineHost.Step(0.02f);
		// The store is loaded, again marked as returning from the game.
		Assert.Equal(new[] { LevelNames.store }, Host.Loaded);
		Assert.True(Loader.GetIsReturningFromGame());

		// The developer's skip completes the level with every squirrel rescued.
		s = GameScene.Load(0, 2, WeaponTypes.Axe);
		s.model.squirrelsRemaining = 0;
		s.game.OnSkip();
		Assert.True(s.model.levelComplete);
		// Skipping with none remaining records 5 rescued squirrels for level 2.
		Assert.Equal(5, LevelRegistry.GetRescuedSquirrels(0, 2));
		s.NoErrors();
	}
}
