/*
 * Builds a small game scene for combat tests and checks the catapult, weapons, zombies, the boss,
 * ChipNDale and the camera through the game's own update loop. Arena wires the objects the way the
 * inspector would: Game first, then pools, weapons, zombies, the catapult or the camera rig as
 * each test needs them. Tests then drive the scene with simulated mouse and touch input,
 * EngineHost.Step and Host.Run, and assert on the resulting state. Static state such as the input
 * fields and Arena.Atlas carries over between tests, so Game resets it. Each test also expects
 * EngineHost.Errors to stay empty.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The host's part for the catapult, weapon, zombie and camera tests: a game scene holding only
/// the objects those scripts reach, wired as the inspector would.
/// </summary>
static class Arena
{
	/// <summary>
	/// The sprite collection every Sprite&lt;T&gt; call attaches. Game replaces it, so sprite ids
	/// resolve against the names of the current scene.
	/// </summary>
	public static tk2dSpriteCollectionData Atlas;

	/// <summary>Fresh data and scene, the game data loaded, a main camera and the game's controllers.</summary>
	public static Controllers Game()
	{
		// A fresh host comes first, then the static Input fields are cleared so a button, touch or
		// key left by an earlier test cannot reach this scene.
		Host.Fresh();
		Input.mouseButtons[0] = false;
		Input.mousePosition = Vector3.zero;
		Input.touches = new Touch[0];
		Input.keys.Clear();
		// The loader is added and given one step before any controller is built, so the game data
		// is in place when later Init calls read it.
		Host.Add<PlistLoader>();
		EngineHost.Step(0.02f);
		Atlas = new GameObject("Atlas").AddComponent<tk2dSpriteCollectionData>();
		// The weapon enum names come first, in enum order, then the catapult and squirrel names.
		// GetSpriteIdByName("Axe") therefore returns the enum's index, and GetSpriteName on a
		// weapon sprite gives back the enum name that tests compare against.
		Atlas.spriteNames = System.Enum.GetNames(typeof(WeaponTypes))
			.Concat(new[] { "Catapult0", "Catapult1", "Catapult2", "Squirrel", "SquirrelKill" }).ToArray();

		// The MainCamera tag is what lets Camera.main find this camera.
		Camera camera = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
		// An orthographic size of half the screen height gives one world unit per screen pixel.
		// With the camera at x 0, the screen centre is world x 0, so a screen x of width/2 - 200
		// lands on world x -200.
		camera.orthographicSize = Screen.height / 2f;
		camera.transform.position = new Vector3(0, 0, -50);

		Controllers c = Host.Add<Controllers>();
		c.gameModel = Host.Add<GameModel>();
		GameController game = c.gameController = Host.Add<GameController>();
		game.controllers = c;
		// These sizes cap the scene: Zombie writes zombieAIs[slot], so a slot must be below 12,
		// and the rock, anvil and accordeon lists hold five each.
		game.zombieAIs = new ZombieAI[12];
		game.activeRocks = new Rock[5];
		game.activeAnvils = new Anvil[5];
		game.activeAccordeons = new Accordeon[5];
		// InitWeaponRanges is non-public, so it is reached by reflection. If it is renamed,
		// GetMethod returns null and the Invoke call throws before any test runs.
		typeof(GameController).GetMethod("InitWeaponRanges", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(game, null);
		game.hitGroundEffect = game.gameObject.AddComponent<AudioSource>();
		game.musicAudioSource = game.gameObject.AddComponent<AudioSource>();
		game.weaponsSelectionCamera = new GameObject("WeaponsCamera").AddComponent<Camera>();

		GameView view = c.gameView = Host.Add<GameView>();
		view.controllers = c;
		view.mainCamera = camera;
		view.cameraWeaponsSelection = game.weaponsSelectionCamera;
		// The catapult stands at x -400, the same x the catapult containers are given in Catapult.
		view.catapultPosition = At("CatapultPosition", -400, 0);
		view.levelPosition = At("LevelPosition", 0, 0);
		view.gameElements = At("GameElements", 0, 0);
		view.squirrelsStartPosition = At("SquirrelsStart", 0, 0);
		view.squirrelsPositions = new Transform[0];
		view.coinsWaypoint = At("CoinsWaypoint", -500, 300);

		c.levelObjects = Host.Add<LevelObjects>();
		c.levelObjects.levelPosition = view.levelPosition;
		c.cameraShake = camera.gameObject.AddComponent<CameraShake>();
		c.objectPool = Host.Add<Pools>();
		// The list starts empty and Pool appends to it, so pool indices follow the order of the
		// Pool calls.
		c.objectPool.pools = new ObjectPool[0];

		c.gamePrefabs = Host.Add<GamePrefabs>();
		// The health bar prefab gets a green child, whose transform and renderer the bar uses, and
		// a red child with its own renderer.
		GameObject bar = new GameObject("HealthBar");
		HealthBar healthBar = bar.AddComponent<HealthBar>();
		healthBar.greenBar = Child(bar, "Green").transform;
		healthBar.greenBarRenderer = healthBar.greenBar.gameObject.AddComponent<Renderer>();
		healthBar.redBarRenderer = Child(bar, "Red").AddComponent<Renderer>();
		c.gamePrefabs.healthBar = Prefab(bar);
		GameObject limb = new GameObject("FallenLimb");
		limb.AddComponent<Rigidbody>();
		limb.AddComponent<FallenLimb>();
		c.gamePrefabs.fallenLimbBase = Prefab(limb);
		GameObject coin = new GameObject("Coin");
		coin.AddComponent<Rigidbody>();
		coin.AddComponent<Coin>().glow = Child(coin, "Glow").transform;
		c.gamePrefabs.coin = Prefab(coin);
		return c;
	}

	public static Transform At(string name, float x, float y)
	{
		GameObject g = new GameObject(name);
		g.transform.position = new Vector3(x, y, 0);
		return g.transform;
	}

	public static GameObject Child(GameObject parent, string name, float x = 0, float y = 0)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, 0);
		return g;
	}

	public static GameObject Prefab(GameObject g)
	{
		// Hands the object to the engine host as a prefab and returns the same object, so a call
		// can sit inside an assignment.
		EngineHost.MakePrefab(g);
		return g;
	}

	public static T Sprite<T>(GameObject g) where T : tk2dSprite
	{
		// The sprite uses the shared Atlas, and a Renderer is added so tests can read
		// renderer.enabled on any sprite built here.
		T sprite = g.AddComponent<T>();
		sprite.Collection = Atlas;
		g.AddComponent<Renderer>();
		return sprite;
	}

	/// <summary>A pool built from the prefab by the pool's own code, added to the game's pools.</summary>
	public static ObjectPool Pool(Controllers c, string name, GameObject prefab, int amount)
	{
		ObjectPool pool = new GameObject(name).AddComponent<ObjectPool>();
		pool.controllers = c;
		// With createOnStart off, SetPrefab is what fills the pool from the prefab, using
		// chacheAmount.
		pool.createOnStart = false;
		pool.chacheAmount = amount;
		pool.SetPrefab(prefab);
		// Append builds a new array, so each pool is added at the end and earlier indices do not
		// move.
		c.objectPool.pools = c.objectPool.pools.Append(pool).ToArray();
		return pool;
	}

	/// <summary>The trail pools the weapons draw their smoke puffs from.</summary>
	public static void Trails(Controllers c)
	{
		// The large pool is made first, so pools[0] is the large trail and pools[1] the small one
		// when Trails is called before any weapon pool.
		foreach (TrailTypes trail in new[] { TrailTypes.TrailLarge, TrailTypes.TrailSmall }) {
			GameObject puff = new GameObject("Trail" + trail);
			puff.AddComponent<WeaponTrail>();
			puff.AddComponent<tk2dSprite>();
			Pool(c, trail + "Pool", Prefab(puff), 10);
		}
	}

	/// <summary>A weapon prefab named as the catapult looks it up ("Weapon" + type), and its pool.</summary>
	public static ObjectPool Weapons<T>(Controllers c, WeaponTypes type, int amount = 2, bool burning = false) where T : BaseWeapon
	{
		GameObject g = new GameObject("Weapon" + type);
		g.AddComponent<Rigidbody>();
		g.AddComponent<BoxCollider>();
		g.AddComponent<AudioSource>();
		T weapon = g.AddComponent<T>();
		weapon.weaponType = type;
		weapon.isBurning = burning;
		// The image child and its sprite are set before the reflection pass, so a sprite field
		// that is already filled is left alone.
		weapon.weaponImage = Child(g, "Image");
		weapon.weaponSprite = Sprite<tk2dSprite>(weapon.weaponImage);
		// GetFields with no flags returns public fields, inherited ones included. Each emitter or
		// text field gets a child named after the field. A tk2dSprite field gets a new child only
		// while it is still null.
		foreach (FieldInfo field in typeof(T).GetFields())
			if (field.FieldType == typeof(ParticleEmitter))
				field.SetValue(weapon, Child(g, field.Name).AddComponent<ParticleEmitter>());
			else if (field.FieldType == typeof(TextMesh))
				field.SetValue(weapon, Child(g, field.Name).AddComponent<TextMesh>());
			else if (field.FieldType == typeof(tk2dSprite) && field.GetValue(weapon) == null)
				field.SetValue(weapon, Sprite<tk2dSprite>(Child(g, field.Name)));
		// The pool is named "Weapons" + type and its prefab "Weapon" + type, the name the catapult
		// looks up.
		return Pool(c, "Weapons" + type, Prefab(g), amount);
	}

	/// <summary>A drawn path for the weapons: 25 points from the start to the end, evenly spaced.</summary>
	public static void Path(Controllers c, Vector3 from, Vector3 to)
	{
		// A DrawParabola made here has no controllers set; Catapult builds its own and wires it
		// fully.
		if (c.drawParabola == null)
			c.drawParabola = new GameObject("Parabola").AddComponent<DrawParabola>();
		// Calling Path again replaces the points array with 25 new transforms; the old point
		// objects stay in the scene.
		c.drawParabola.points = new Transform[25];
		for (int i = 0; i < 25; i++) {
			// Point i lies at i/24 of the way. From x -200 to 1000 that gives steps of 50, with
			// point 4 at x 0.
			Vector3 p = Vector3.Lerp(from, to, i / 24f);
			c.drawParabola.points[i] = At("Point" + i, p.x, p.y);
		}
	}

	/// <summary>A straight path whose 21st point lies on the target, in steps of the given size.</summary>
	public static void Aim(Controllers c, Vector3 target, Vector3 step)
	{
		// The span is 24 steps, so point i is target + (i - 20) * step, and point 20 is the
		// target. With step (20, -25), point 4, where Throw starts a weapon, is the target plus
		// (-320, 400): up and to the left of it.
		Path(c, target - 20 * step, target + 4 * step);
	}

	/// <summary>Throws a weapon from its pool the way the catapult does; the weapon starts at the path's fifth point.</summary>
	public static T Throw<T>(Controllers c, ObjectPool pool) where T : BaseWeapon
	{
		PoolableObject thrown = pool.GetFreePoolObject();
		// The weapon starts at the fifth point, pushed 400 along z.
		thrown.ActivateObject(c.drawParabola.points[4].position + new Vector3(0, 0, 400));
		// Init is sent before SetDamage, and the damage comes from WeaponsInfo for the weapon's
		// own type.
		thrown.pooledObject.SendMessage("Init");
		T weapon = thrown.pooledObject.GetComponent<T>();
		thrown.pooledObject.SendMessage("SetDamage", WeaponsInfo.GetDamage(weapon.weaponType));
		return weapon;
	}

	/// <summary>A zombie as its prefab holds it, set up from its plist stats and listed in the game's AI slots.</summary>
	public static ZombieAI Zombie(Controllers c, float x, int slot = 0, int head = 2, int body = 2, int damage = 1)
	{
		GameObject g = new GameObject("Zombie");
		g.transform.position = new Vector3(x, 0, 0);
		g.AddComponent<AudioSource>();
		ZombieAI zombie = g.AddComponent<ZombieAI>();
		zombie.controllers = c;
		zombie.zombieAnimation = g.AddComponent<Animation>();
		// The death clip is given a length of one second.
		zombie.zombieAnimation[ZombieAnimationNames.death].clip = new AnimationClip { length = 1f };
		zombie.zombieAnimatedSprite = Sprite<tk2dAnimatedSprite>(Child(g, "Sprite"));
		// These clips have no frames. The animated sprite's Play makes a clip current and switches
		// sprite only when the clip has a first frame, so playing them leaves the sprite as it is.
		// A name other than these three makes Play log an error.
		zombie.zombieAnimatedSprite.anim = Clips(g, "walk", "eat", "death");
		// The animated sprite is the zombie's only part.
		zombie.zombieParts = new tk2dSprite[] { zombie.zombieAnimatedSprite };
		zombie.headHitSlot1 = Sprite<tk2dSprite>(Child(g, "HeadHit1"));
		zombie.headHitSlot2 = Sprite<tk2dSprite>(Child(g, "HeadHit2"));
		zombie.bodyHitSlot1Front = Sprite<tk2dSprite>(Child(g, "BodyHit1Front"));
		zombie.bodyHitSlot2Front = Sprite<tk2dSprite>(Child(g, "BodyHit2Front"));
		zombie.bodyHitSlot1Back = Sprite<tk2dSprite>(Child(g, "BodyHit1Back"));
		zombie.bodyHitSlot2Back = Sprite<tk2dSprite>(Child(g, "BodyHit2Back"));
		zombie.head = Child(g, "Head", 0, 2).transform;
		zombie.headCenter = zombie.head;
		zombie.headParts = new[] { Child(zombie.head.gameObject, "Face").transform };
		zombie.bodyCenter = Child(g, "Body", 0, 1).transform;
		zombie.carryingArm = Child(g, "Arm", 0, 1).transform;
		zombie.flames = Child(g, "Flames").AddComponent<ParticleEmitter>();
		zombie.redCircle = Child(g, "Circle");
		zombie.zombieAINumber = slot;
		// Each new zombie overwrites whatever was in its slot. Tests that make several zombies
		// give them different slots.
		c.gameController.zombieAIs[slot] = zombie;
		// InitFromPlist runs last, after every part it may reach has been wired.
		zombie.InitFromPlist(new ZombiePlistInfo(damage, head, body, 40, 1));
		return zombie;
	}

	/// <summary>The level's boss as its prefab holds it, set up from its plist stats.</summary>
	public static BossAI Boss(Controllers c, float x, int head = 3, int body = 4)
	{
		GameObject g = new GameObject("Boss");
		g.transform.position = new Vector3(x, 0, 0);
		// The boss is scaled to 40 before its stats are applied; a test expects x to be 80
		// afterwards.
		g.transform.localScale = new Vector3(40, 40, 40);
		g.AddComponent<AudioSource>();
		// The boss is also registered on the game controller, so one call both builds it and
		// replaces any earlier boss there.
		BossAI boss = c.gameController.bossAI = g.AddComponent<BossAI>();
		boss.controllers = c;
		boss.bossAnimation = g.AddComponent<Animation>();
		boss.zombieParts = new[] { Sprite<tk2dSprite>(Child(g, "Body")) };
		boss.headHitSlot1 = Sprite<tk2dSprite>(Child(g, "HeadHit1"));
		boss.headHitSlot2 = Sprite<tk2dSprite>(Child(g, "HeadHit2"));
		boss.bodyHitSlot1Front = Sprite<tk2dSprite>(Child(g, "BodyHit1Front"));
		boss.bodyHitSlot2Front = Sprite<tk2dSprite>(Child(g, "BodyHit2Front"));
		boss.bodyHitSlot1Back = Sprite<tk2dSprite>(Child(g, "BodyHit1Back"));
		boss.bodyHitSlot2Back = Sprite<tk2dSprite>(Child(g, "BodyHit2Back"));
		boss.head = Child(g, "Head", 0, 2).transform;
		boss.headCenter = boss.head;
		boss.headParts = new[] { Child(boss.head.gameObject, "Face").transform };
		boss.bodyCenter = Child(g, "BodyCenter", 0, 1).transform;
		boss.eatingArm = Child(g, "Arm", 0, 2).transform;
		boss.flames = Child(g, "Flames").AddComponent<ParticleEmitter>();
		boss.circle = Child(g, "Circle");
		boss.InitFromPlist(new ZombiePlistInfo(1, head, body, 40, 5));
		return boss;
	}

	public static LevelInfo Level(Controllers c, int gameLength)
	{
		// The second argument is the level length in seconds, which the boss and ChipNDale tests
		// vary.
		LevelInfo level = new LevelInfo(1, gameLength, 0, 1, 1, 0, ZombieTypes.JohnyRedHood, new System.Collections.Generic.List<ZombieEvent>(), new Wave[0]);
		// The level info is set before InitModel runs.
		c.gameModel.SetLevelInfo(level);
		c.gameModel.InitModel();
		return level;
	}

	/// <summary>Squirrels on the field at the given x, with their GUI icons.</summary>
	public static Transform[] Squirrels(Controllers c, params float[] xs)
	{
		// Both arrays are replaced by new ones sized to the count, so a call drops any squirrels
		// listed earlier.
		c.gameView.squirrelsPositions = new Transform[xs.Length];
		c.gameView.squirrelsGUI = new tk2dSprite[xs.Length];
		for (int i = 0; i < xs.Length; i++) {
			c.gameView.squirrelsPositions[i] = At("Squirrel" + i, xs[i], 0);
			c.gameView.squirrelsPositions[i].gameObject.AddComponent<AudioSource>();
			c.gameView.squirrelsGUI[i] = Sprite<tk2dSprite>(new GameObject("SquirrelGUI" + i));
		}
		// The game nulls entries of squirrelsPositions (a test expects entry 0 to be null after a
		// pickup), so the caller gets a copy that keeps its own references.
		return (Transform[])c.gameView.squirrelsPositions.Clone();
	}

	public static tk2dSpriteAnimation Clips(GameObject g, params string[] names)
	{
		tk2dSpriteAnimation library = g.AddComponent<tk2dSpriteAnimation>();
		library.clips = new tk2dSpriteAnimationClip[names.Length];
		for (int i = 0; i < names.Length; i++)
			library.clips[i] = new tk2dSpriteAnimationClip { name = names[i] };
		return library;
	}

	/// <summary>Catapult 0 with its parts, the bunny, the aiming arc, the ropes and the level scroll, each set up by its Init.</summary>
	public static CatapultController Catapult(Controllers c)
	{
		CatapultController catapult = c.catapultController = new GameObject("Catapult").AddComponent<CatapultController>();
		catapult.gameObject.AddComponent<AudioSource>();
		catapult.controllers = c;
		catapult.catapult = catapult.gameObject;
		// Both containers stand at x -400, over the game view's catapult position.
		catapult.catapultContainer = At("CatapultContainer", -400, 0);
		catapult.catapultVisualsContainer = At("CatapultVisualsContainer", -400, 0);
		CatapultParts parts = catapult.catapultParts = new GameObject("CatapultVisuals").AddComponent<CatapultParts>();
		parts.catapultSpoon = Child(parts.gameObject, "Spoon");
		parts.catapultCogWheel2 = Child(parts.gameObject, "CogWheel2");
		parts.rope1Pos1 = Child(parts.gameObject, "Rope1Pos1", -20, 60).transform;
		parts.rope1Pos2 = Child(parts.gameObject, "Rope1Pos2", -10, 60).transform;
		parts.rope2Pos1 = Child(parts.gameObject, "Rope2Pos1", 10, 60).transform;
		parts.loadedAmmo = Child(parts.gameObject, "LoadedAmmo", 0, 50);
		Sprite<tk2dSprite>(parts.loadedAmmo);
		// The loaded-ammo child, with its sprite, is the catapult's projectile until a shot
		// replaces it.
		catapult.activeProjectile = parts.loadedAmmo;
		catapult.flame = Child(parts.gameObject, "Flame").AddComponent<ParticleEmitter>();
		catapult.circle = Sprite<tk2dSprite>(new GameObject("Circle")).gameObject;
		catapult.miniMapBunny = new GameObject("MiniMapBunny");
		catapult.bunnyAnimation = new GameObject("BunnyAnimation").AddComponent<Animation>();

		GameObject bunny = new GameObject("Bunny");
		bunny.AddComponent<Rigidbody>();
		// The box collider, 60 by 60, is what the press in Drag has to land on.
		bunny.AddComponent<BoxCollider>().size = new Vector3(60, 60, 10);
		DragBunnyCS drag = c.dragBunnyCS = bunny.AddComponent<DragBunnyCS>();
		drag.controllers = c;
		drag.catapultController = catapult.gameObject;
		drag.moveLimit = 50;
		// The drag script and the catapult share one BunnyMaxPos transform.
		drag.bunnyMaxPos = catapult.bunnyMaxPos = At("BunnyMaxPos", 0, 50);
		drag.bunnyMinPos = At("BunnyMinPos", -300, 50);
		catapult.bunnyContainer = bunny;

		DrawParabola parabola = c.drawParabola = new GameObject("Parabola").AddComponent<DrawParabola>();
		parabola.controllers = c;
		parabola.pivotPoint = At("Pivot", 200, 50);
		parabola.pointPosition = Child(parabola.pivotPoint.gameObject, "PointPosition", -200, 0).transform;
		parabola.container = At("Container", 200, 50);
		parabola.arrow = At("Arrow", 0, 0);
		parabola.arrowRenderer = parabola.arrow.gameObject.AddComponent<Renderer>();

		DrawCatapultRopes ropes = c.drawCatapultRopes = new GameObject("Ropes").AddComponent<DrawCatapultRopes>();
		ropes.catapultController = catapult;
		// The rope points are the three rope anchors followed by the bunny, so the ropes end on
		// the bunny.
		ropes.catapultRopePoints = new[] { parts.rope1Pos1, parts.rope1Pos2, parts.rope2Pos1, bunny.transform };

		c.scrollLevel = Host.Add<ScrollLevel>();
		c.scrollLevel.controllers = c;

		// The Init calls run last, once every reference they may read is set, in this order: arc,
		// ropes, catapult 0, bunny drag.
		parabola.Init();
		ropes.Init();
		catapult.Init(0);
		drag.Init();
		return catapult;
	}

	/// <summary>
	/// The game camera's parts on top of the catapult: view edges on the camera, level bounds at
	/// x -1000 and 3000, the parallax background, the scroll, zoom and scene move, each set up by
	/// its Init or Start.
	/// </summary>
	public static Parallax CameraRig(Controllers c)
	{
		GameView view = c.gameView;
		GameObject camera = view.mainCamera.gameObject;
		view.labelLevelNumber = new GameObject("LevelNumber").AddComponent<TextMesh>();
		view.miniMapZone = At("MiniMapZone", 0, 0);
		view.swipePositions = new[] { At("Swipe0", 0, 0), At("Swipe1", 0, 0), At("Swipe2", 0, 0) };
		// The view edges are children of the camera, so they move with it. The camera test reads
		// cameraRight's local x as the edge offset.
		view.cameraLeft = Child(camera, "CameraLeft").transform;
		view.cameraRight = Child(camera, "CameraRight").transform;
		// The level runs from x -1000 to 3000, both bounds at y -300.
		view.cameraMin = At("CameraMin", -1000, -300);
		view.cameraMax = At("CameraMax", 3000, -300);

		Parallax parallax = view.parralax = new GameObject("Parallax").AddComponent<Parallax>();
		parallax.backgroundCenter = At("BackgroundCenter", 0, 0).gameObject;
		parallax.layers = new GameObject[4];
		for (int i = 0; i < 4; i++)
			parallax.layers[i] = Child(parallax.gameObject, "Layer" + i, 100 * i, 0);
		parallax.miniMapbackground = Sprite<tk2dSprite>(new GameObject("MiniMapBackground"));
		// The minimap background starts hidden; the camera test expects it shown after the rig has
		// run.
		parallax.miniMapbackground.renderer.enabled = false;
		parallax.backgroundNumber = 2;

		c.sceneMove = camera.AddComponent<SceneMove>();
		c.sceneMove.controllers = c;
		c.pinchZoom = camera.AddComponent<PinchZoom>();
		c.pinchZoom.controllers = c;
		c.scrollLevel.sceneMove = c.sceneMove;
		// The view is set up first, then one step runs before the scroll's Init.
		view.Init();
		EngineHost.Step(0.02f);
		c.scrollLevel.Init();
		return parallax;
	}
}

public class CombatTests
{
	/// <summary>
	/// Thirty steps make one second, so loops capped at 30 * n frames give up after n seconds.
	/// </summary>
	const float Frame = 1f / 30f;

	/// <summary>Presses on the bunny and drags it to the screen x.</summary>
	static void Drag(Controllers c, float screenX)
	{
		// The press starts at the bunny's own screen point so it lands on its collider. The drag
		// then moves only along x, keeping the same screen y.
		Vector3 bunny = Camera.main.WorldToScreenPoint(c.dragBunnyCS.transform.position);
		Input.mousePosition = new Vector3(bunny.x, bunny.y, 0);
		Input.mouseButtons[0] = true;
		EngineHost.Step(Frame);
		Input.mousePosition = new Vector3(screenX, Input.mousePosition.y, 0);
		// The button is still held when Drag returns; Release lifts it.
		Host.Run(0.3f);
	}

	static void Release()
	{
		// Release lifts the button and runs one step.
		Input.mouseButtons[0] = false;
		EngineHost.Step(Frame);
	}

	[Fact]
	public void DraggingAndReleasingTheBunnyFiresTheSelectedWeaponAlongTheArc()
	{
		Controllers c = Arena.Game();
		Arena.Trails(c);
		ObjectPool axes = Arena.Weapons<Axe>(c, WeaponTypes.Axe);
		CatapultController catapult = Arena.Catapult(c);
		// The axe's reload is set to its full time so the catapult treats it as ready to select.
		c.gameController.weaponCurrentReloadTime[WeaponTypes.Axe] = WeaponsInfo.GetReloadTime(WeaponTypes.Axe);
		catapult.SelectWeapon(WeaponTypes.Axe);
		Host.Run(0.1f);
		// Right after a weapon is selected, the arc is not drawn.
		Assert.False(c.drawParabola.renderer.enabled);

		Drag(c, Screen.width / 2f - 200);
		Assert.Equal(CatapultStates.Drag, catapult.GetCatapultState());
		// Screen x width/2 - 200 maps to world x -200 (one unit per pixel). The check holds to one
		// decimal place.
		Assert.Equal(-200f, c.dragBunnyCS.transform.position.x, 1);
		Assert.True(c.drawParabola.renderer.enabled);
		Assert.True(c.drawParabola.arrowRenderer.enabled);
		// The second-last arc point is taken before the release; the end-of-test check measures
		// the landing against it.
		Vector3 aim = c.drawParabola.points[23].position;

		Release();
		Assert.True(c.dragBunnyCS.rigidbody.useGravity);
		// The pool's first object is the one fired: the test expects it in use and made the
		// catapult's projectile.
		PoolableObject shot = axes.poolObjects[0];
		Assert.True(shot.isInUse);
		Assert.Same(shot.pooledObject, catapult.activeProjectile);
		Assert.Same(c.levelObjects.levelPosition, shot.pooledObject.transform.parent);
		Assert.False(catapult.catapultParts.loadedAmmo.active);
		Assert.False(c.drawParabola.renderer.enabled);
		Assert.True(c.gameController.cameraFollowProjectile);
		// A shot uses up the reload, which drops to 0.
		Assert.Equal(0f, c.gameController.weaponCurrentReloadTime[WeaponTypes.Axe]);

		// Paused and resumed past the arc's end, the shot stays with physics.
		for (int i = 0; i < 30 * 5 && shot.pooledObject.rigidbody.isKinematic; i++)
			EngineHost.Step(Frame);
		// A further 0.1 s runs before pausing and resuming, so the pause does not fall on the
		// frame the shot leaves the arc.
		Host.Run(0.1f);
		// Pause and resume each set both the model flag and the pools, and each is held for one
		// frame.
		foreach (bool paused in new[] { true, false }) {
			c.gameModel.isGamePaused = paused;
			c.objectPool.SetPoolsPaused(paused);
			EngineHost.Step(Frame);
		}
		Assert.False(shot.pooledObject.rigidbody.isKinematic);

		Host.Run(6f);
		Assert.Equal(CatapultStates.Idle, catapult.GetCatapultState());
		Assert.True(c.scrollLevel.enabled);
		Assert.True(c.gameView.cameraWeaponsSelection.enabled);
		// Past the arc's second-last point the flight is left to physics, one step on.
		Assert.InRange(Utils.Get2DDistance(aim, shot.pooledObject.transform.position), 0f, 40f);
		// The aim point lies beyond x 1000, far right of the catapult.
		Assert.True(aim.x > 1000);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ShortPullsFireNothingAndAShotWithoutAPooledWeaponStillUsesTheReload()
	{
		Controllers c = Arena.Game();
		// Only one axe in the pool, so a second shot finds none free.
		ObjectPool axes = Arena.Weapons<Axe>(c, WeaponTypes.Axe, 1);
		CatapultController catapult = Arena.Catapult(c);
		c.gameController.weaponCurrentReloadTime[WeaponTypes.Torch] = WeaponsInfo.GetReloadTime(WeaponTypes.Torch);
		catapult.SelectWeapon(WeaponTypes.Torch);
		// The catapult flame burns while the torch is loaded and goes out when the axe replaces
		// it.
		Assert.True(catapult.flame.emit);
		c.gameController.weaponCurrentReloadTime[WeaponTypes.Axe] = WeaponsInfo.GetReloadTime(WeaponTypes.Axe);
		catapult.SelectWeapon(WeaponTypes.Axe);
		Assert.False(catapult.flame.emit);
		// The loaded ammo shows the sprite named after the weapon, looked up in the atlas by name.
		Assert.Equal("Axe", catapult.catapultParts.loadedAmmo.GetComponent<tk2dSprite>().GetSpriteName());

		// Pulled 50 units: no arc, and nothing flies.
		Drag(c, Screen.width / 2f - 50);
		// Pulled only 50 units, the arc is not drawn.
		Assert.False(c.drawParabola.renderer.enabled);
		Release();
		Host.Run(1f);
		Assert.Equal(CatapultStates.Idle, catapult.GetCatapultState());
		Assert.Equal(0, InUse(axes));
		// The reload set earlier, 1 for the axe, is left as it was by a pull that fired nothing.
		Assert.Equal(1f, c.gameController.weaponCurrentReloadTime[WeaponTypes.Axe]);

		Drag(c, Screen.width / 2f - 200);
		Release();
		// The second, longer pull fires the pool's only axe.
		Assert.Equal(1, InUse(axes));
		Host.Run(1f);

		// The pool's only axe is still out: the shot is lost, and so is the reload.
		c.gameController.weaponCurrentReloadTime[WeaponTypes.Axe] = WeaponsInfo.GetReloadTime(WeaponTypes.Axe);
		catapult.SelectWeapon(WeaponTypes.Axe);
		Drag(c, Screen.width / 2f - 200);
		Release();
		// Still one axe in use: no new weapon came out of the pool.
		Assert.Equal(1, InUse(axes));
		Assert.Equal(0f, c.gameController.weaponCurrentReloadTime[WeaponTypes.Axe]);
		// A weapon that is not reloaded is taken off the catapult.
		EngineHost.Step(Frame);
		// The catapult drops the axe, and selectedWeapon becomes None.
		Assert.Equal(WeaponTypes.None, catapult.selectedWeapon);
		Assert.False(catapult.catapultParts.loadedAmmo.active);
		Host.Run(1f);
		Assert.Equal(CatapultStates.Idle, catapult.GetCatapultState());
		Assert.Empty(EngineHost.Errors);
	}

	/// <summary>
	/// Counts the pool's objects that are in use. An empty pool counts 0.
	/// </summary>
	static int InUse(ObjectPool pool)
	{
		int n = 0;
		foreach (PoolableObject o in pool.poolObjects)
			if (o.isInUse)
				n++;
		return n;
	}

	[Fact]
	public void AnAxeInFlightHitsTheZombiesHeadLeavesATrailAndGoesBackToItsPool()
	{
		Controllers c = Arena.Game();
		Arena.Trails(c);
		ObjectPool axes = Arena.Weapons<Axe>(c, WeaponTypes.Axe);
		ZombieAI zombie = Arena.Zombie(c, 800);
		Host.Run(0.5f);
		// Half a second after spawning, the zombie is walking.
		Assert.Equal(ZombieBehaviours.WalkToCatapult, zombie.behaviour);
		float headY = zombie.headCenter.position.y;
		// The path runs level at head height, from x -200 to 1000 in steps of 50. The axe starts
		// at x 0 and meets the zombie near x 800.
		Arena.Path(c, new Vector3(-200, headY, 0), new Vector3(1000, headY, 0));
		// The camera is set to follow, so the hit can be checked to switch it to returning.
		c.gameController.cameraFollowProjectile = true;

		Axe axe = Arena.Throw<Axe>(c, axes);
		Assert.Equal(1, InUse(axes));
		Host.Run(1f);
		// One head hit: head life goes from 2 to 1, and body life stays at 2.
		Assert.Equal(1, zombie.headLife);
		Assert.Equal(2, zombie.bodyLife);
		// The first head hit shows the weapon's sprite in the first head slot.
		Assert.Equal("Axe", zombie.headHitSlot1.GetSpriteName());
		Assert.Equal(0, InUse(axes));
		Assert.False(axe.gameObject.active);
		Assert.True(c.gameController.cameraReturnToCatapult);
		// A puff every 50 units of flight: four large, then one small.
		int large = InUse(c.objectPool.pools[0]), small = InUse(c.objectPool.pools[1]);
		// The trail pools are pools[0] and pools[1] because Trails ran before the axe pool. Both
		// the counts and their ratio are checked, and the message prints them.
		Assert.True(large >= 4 && small >= 1 && large >= 4 * small, large + " large, " + small + " small");
		// Three of four lives left: the health bar shrinks to three quarters, 0.3 a second.
		Host.Run(1f);
		// Three quarters means 3 of the 4 lives made of 2 head and 2 body, within 0.74 to 0.75.
		Assert.InRange(zombie.GetComponentInChildren<HealthBar>().greenBar.localScale.x, 0.74f, 0.75f);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void AZombieGrowsWalksToTheCatapultAndEatsItToAWreck()
	{
		Controllers c = Arena.Game();
		CatapultController catapult = Arena.Catapult(c);
		GameObject wreck = Arena.Prefab(new GameObject("CatapultDestroyed"));
		// Three entries, all the same wreck prefab.
		c.gamePrefabs.catapultsDestroyed = new[] { wreck, wreck, wreck };
		// Damage 2 is passed on to InitFromPlist.
		ZombieAI zombie = Arena.Zombie(c, 0, damage: 2);
		Assert.Equal(ZombieBehaviours.Spawn, zombie.behaviour);
		// The zombie starts at scale 30 while it spawns and reaches at least 40 once it walks.
		Assert.Equal(30f, zombie.transform.localScale.y);

		Host.Run(0.5f);
		Assert.Equal(ZombieBehaviours.WalkToCatapult, zombie.behaviour);
		Assert.True(zombie.transform.localScale.y >= 40f);
		Assert.False(zombie.zombieAnimatedSprite.paused);
		float x = zombie.transform.position.x;
		Host.Run(1f);
		// One second of walking covers between 23 and 57 units to the left.
		Assert.InRange(x - zombie.transform.position.x, 24f - 1f, 56f + 1f);

		for (int i = 0; i < 30 * 10 && zombie.behaviour != ZombieBehaviours.AttackCatapult; i++)
			EngineHost.Step(Frame);
		Assert.Equal(ZombieBehaviours.AttackCatapult, zombie.behaviour);
		// The zombie stops 195 to 200 units from the catapult position at (-400, 0).
		Assert.InRange(Vector3.Distance(c.gameView.catapultPosition.position, zombie.transform.position), 195f, 200f);
		Host.Run(1f);
		// After a second of attack the health is 3, to the nearest integer.
		Assert.Equal(3f, c.gameModel.catapultHealth, 0);
		Assert.NotEqual(CatapultStates.Destroyed, catapult.GetCatapultState());

		Host.Run(1.6f);
		Assert.Equal(CatapultStates.Destroyed, catapult.GetCatapultState());
		Assert.NotNull(catapult.catapultDestroyed);
		// The wreck is placed on the catapult position.
		Assert.Equal(c.gameView.catapultPosition.position, catapult.catapultDestroyed.transform.position);
		// The catapult object is moved far out, to x -9000000.
		Assert.Equal(-9000000f, catapult.catapult.transform.position.x);
		Assert.False(c.drawCatapultRopes.GetComponent<LineRenderer>().enabled);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void HeadThenBodyHitsKillAZombieThatLeavesAfterItsDeathAnimationAndMayDropCoins()
	{
		Controllers c = Arena.Game();
		// A second zombie far off, in slot 1, keeps one zombie on the field after the first is
		// gone.
		Arena.Zombie(c, 900, slot: 1);
		ZombieAI zombie = Arena.Zombie(c, 300);
		Host.Run(0.5f);
		GameObject head = zombie.headParts[0].gameObject;

		zombie.DamageHead(WeaponTypes.Axe, 1);
		Assert.Equal("Axe", zombie.headHitSlot1.GetSpriteName());
		zombie.DamageHead(WeaponTypes.Axe, 1);
		// The second head hit detaches the head part into a new parent, sent flying at 6000 along
		// x.
		Assert.NotSame(zombie.head, head.transform.parent);
		Assert.Equal(6000f, head.transform.parent.GetComponent<Rigidbody>().velocity.x);
		// With the head gone, head hits go to the body.
		zombie.DamageHead(WeaponTypes.Axe, 1);
		Assert.Equal(0, zombie.headLife);
		Assert.Equal(1, zombie.bodyLife);
		Assert.True(zombie.bodyHitSlot2Front.renderer.enabled);
		Host.Run(1.1f);
		// After 1.1 s the head object is destroyed, so Unity's bool conversion of the object is
		// false.
		Assert.False(head);

		// With 1200 coins collected, the test expects this death to drop no coin.
		c.gameModel.coinsCollected = 1200;
		zombie.DamageBody(WeaponTypes.Axe, 2);
		Assert.Equal(ZombieBehaviours.Die, zombie.behaviour);
		// The dying zombie's slot is cleared at once.
		Assert.Null(c.gameController.zombieAIs[0]);
		// Hit again while dying, it does not die twice.
		zombie.DamageBody(WeaponTypes.Axe, 2);
		// The score is 1 after two lethal hits, so the second hit counted nothing.
		Assert.Equal(1, c.gameModel.score);
		Assert.False(zombie.GetComponentInChildren<HealthBar>().greenBar.renderer.enabled);
		Assert.Null(GameObject.Find("Coin(Clone)"));
		Host.Run(1.9f);
		// The zombie is still there 1.9 s after death and gone by 2.1 s.
		Assert.True(zombie);
		Host.Run(0.2f);
		Assert.False(zombie);
		// Only the slot 1 zombie is left on the field.
		Assert.Equal(1, c.gameModel.zombiesOnField);

		// Below the level's coin limit a dying zombie drops 0 to 2 coins that fly up.
		c.gameModel.coinsCollected = 0;
		int coins = 0, kills = 0;
		// Each round builds a zombie in slot 0 and kills it with 3 body damage, above the default
		// 2. The loop stops at the first coin or after 30 kills.
		while (coins == 0 && kills < 30) {
			ZombieAI next = Arena.Zombie(c, 300);
			next.DamageBody(WeaponTypes.Axe, 3);
			kills++;
			foreach (Coin coin in Object.FindObjectsOfType(typeof(Coin))) {
				// Every dropped coin starts with an upward speed of 300.
				Assert.Equal(300f, coin.rigidbody.velocity.y);
				coins++;
			}
			// One kill drops at most two coins.
			Assert.InRange(coins, 0, 2);
			EngineHost.Step(Frame);
			// Coins are destroyed after each round, so the next round's search finds only new
			// ones.
			foreach (Coin coin in Object.FindObjectsOfType(typeof(Coin)))
				Object.Destroy(coin.gameObject);
			EngineHost.Step(Frame);
		}
		// At least one of the kills dropped a coin.
		Assert.InRange(coins, 1, 2);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TheBossWaitsForTheEndEatsACarriedSquirrelWalksAndDiesTwoSecondsAfterItsLastHit()
	{
		Controllers c = Arena.Game();
		Arena.Catapult(c);
		// A 10 s level, so time runs out when progress reaches 10.
		Arena.Level(c, 10);
		// One squirrel at x -100, between the zombie at 0 and the catapult at -400.
		Transform[] squirrels = Arena.Squirrels(c, -100);
		BossAI boss = Arena.Boss(c, 600);
		// InitFromPlist doubles the 40 set by Boss to 80.
		Assert.Equal(80f, boss.transform.localScale.x);
		ZombieAI zombie = Arena.Zombie(c, 0);
		Host.Run(0.5f);

		// A zombie takes the squirrel it passes and carries it back to the boss, who eats it.
		for (int i = 0; i < 30 * 10 && zombie.behaviour != ZombieBehaviours.CarrySquirrel; i++)
			EngineHost.Step(Frame);
		// The carried squirrel hangs from the zombie's carrying arm, and its entry in the game
		// view's list is cleared.
		Assert.Same(zombie.carryingArm, squirrels[0].parent);
		Assert.Null(c.gameView.squirrelsPositions[0]);
		Assert.Equal(4, c.gameModel.squirrelsRemaining);
		Assert.Equal(1, c.gameModel.squirrelsCarriedByZombies);
		for (int i = 0; i < 30 * 20 && boss.bossBehaviour != BossBehaviours.EatSquirrel; i++)
			EngineHost.Step(Frame);
		Assert.Equal(BossBehaviours.EatSquirrel, boss.bossBehaviour);
		// After handing over the squirrel, the zombie turns back to the catapult.
		Assert.Equal(ZombieBehaviours.WalkToCatapult, zombie.behaviour);
		// The squirrel's GUI icon shows SquirrelKill once the boss eats it.
		Assert.Equal("SquirrelKill", c.gameView.squirrelsGUI[0].GetSpriteName());
		Assert.Equal(0, c.gameModel.squirrelsCarriedByZombies);
		// Killed after handing the squirrel over, the zombie gives nothing back; another one
		// stays far off.
		Arena.Zombie(c, 5000, slot: 1);
		c.gameModel.coinsCollected = 1200;
		// A lethal hit with no squirrel carried leaves squirrelsRemaining at 4.
		zombie.DamageBody(WeaponTypes.Axe, 3);
		Assert.Equal(4, c.gameModel.squirrelsRemaining);
		Assert.Equal(0, c.gameModel.squirrelsCarriedByZombies);
		Host.Run(0.8f);
		// The eaten squirrel object is destroyed within 0.8 s.
		Assert.False(squirrels[0]);
		Host.Run(0.8f);
		Assert.Equal(BossBehaviours.IdleWait, boss.bossBehaviour);

		// While idle it takes no hits; it walks two seconds after time is up and the field is clear.
		boss.DamageBody(WeaponTypes.Rock);
		// Body life stays at the 4 given to Boss.
		Assert.Equal(4, boss.bodyLife);
		// Progress reaches the level length of 10, and the counter is updated.
		c.gameModel.gameProgressCurrent = 10;
		c.gameController.UpdateZombieCounter();
		Host.Run(2.2f);
		// The slot 1 zombie still counts as on the field, so the boss keeps waiting.
		Assert.Equal(BossBehaviours.IdleWait, boss.bossBehaviour);
		c.gameModel.zombiesOnField = 0;
		// With the field clear, the boss starts walking within 2.1 s.
		Host.Run(2.1f);
		Assert.Equal(BossBehaviours.WalkToCatapult, boss.bossBehaviour);
		float x = boss.transform.position.x;
		Host.Run(1f);
		// The boss walks 40 units a second to the left, to the nearest unit.
		Assert.Equal(40f, x - boss.transform.position.x, 0);

		// Hammer blows mark the head, then drop it; an axe on the body ends it.
		boss.DamageHead(WeaponTypes.Rock);
		// The first head blow shows the second head slot, the next the first, and the third
		// detaches the head part.
		Assert.True(boss.headHitSlot2.renderer.enabled);
		boss.DamageHead(WeaponTypes.Rock);
		Assert.True(boss.headHitSlot1.renderer.enabled);
		boss.DamageHead(WeaponTypes.Rock);
		Assert.NotSame(boss.head, boss.headParts[0].parent);
		for (int i = 0; i < 4; i++)
			boss.DamageBody(WeaponTypes.Axe);
		Assert.Equal(0, boss.bodyLife);
		// Four axe hits bring body life from 4 to 0 without ending the walk; only the fifth ends
		// it.
		Assert.Equal(BossBehaviours.WalkToCatapult, boss.bossBehaviour);
		boss.DamageBody(WeaponTypes.Axe);
		Assert.Equal(BossBehaviours.Die1, boss.bossBehaviour);
		// The death animation plays once.
		Assert.Equal(WrapMode.Once, boss.bossAnimation[BossAnimationNames.death].wrapMode);
		Host.Run(1.9f);
		Assert.True(boss);
		Host.Run(0.2f);
		// The boss is gone between 1.9 and 2.1 s after the last hit.
		Assert.False(boss);

		// Shurikens to the head take two body lives each and end a boss below zero.
		boss = Arena.Boss(c, 600);
		// Started walking so it takes hits, unlike an idle boss.
		boss.CommenceWalkToCatapult();
		for (int i = 0; i < 3; i++)
			boss.DamageHead(WeaponTypes.Suriken);
		// At two body lives per shuriken, body life goes 4, 2, 0, -2, and the third hit kills.
		Assert.Equal(BossBehaviours.Die1, boss.bossBehaviour);

		// A boss at the catapult attacks it until it is destroyed, then stops.
		c.gamePrefabs.catapultsDestroyed = new[] { Arena.Prefab(new GameObject("CatapultDestroyed")) };
		// Built at x -300, just 100 units from the catapult at -400.
		boss = Arena.Boss(c, -300);
		boss.CommenceWalkToCatapult();
		// Catapult health is set to 0.1, so the first blow destroys it.
		c.gameModel.catapultHealth = 0.1f;
		Host.Run(0.5f);
		Assert.Equal(BossBehaviours.DestroyedCatapult, boss.bossBehaviour);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ZombiesStopToEatRocksAndAccordeonsUntilTheyBreakAndAccordeonsSlowThem()
	{
		Controllers c = Arena.Game();
		ObjectPool rocks = Arena.Weapons<Rock>(c, WeaponTypes.Rock, 1);
		ObjectPool accordeons = Arena.Weapons<Accordeon>(c, WeaponTypes.Accordeon, 1);
		// Damage 5 is passed on to InitFromPlist.
		ZombieAI zombie = Arena.Zombie(c, 150, damage: 5);
		// Path from x -300 to 0 in steps of 12.5, so the rock starts at x -250, between the zombie
		// at 150 and the catapult.
		Arena.Path(c, new Vector3(-300, 0, 0), new Vector3(0, 0, 0));
		Rock rock = Arena.Throw<Rock>(c, rocks);
		// A thrown rock is listed in the game controller's first rock slot.
		Assert.Same(rock, c.gameController.activeRocks[0]);
		Host.Run(1f);
		Assert.Equal(ZombieBehaviours.AttackRock, zombie.behaviour);
		float x = zombie.transform.position.x;
		Host.Run(1f);
		// A zombie attacking the rock does not move.
		Assert.Equal(x, zombie.transform.position.x);
		Assert.InRange(rock.GetHealth(), 0f, 6f);
		Host.Run(1.2f);
		// Once broken, the rock leaves its slot and returns to the pool.
		Assert.Null(c.gameController.activeRocks[0]);
		Assert.Equal(0, InUse(rocks));
		Assert.Equal(ZombieBehaviours.WalkToCatapult, zombie.behaviour);
		float speed = zombie.walkSpeed;

		x = zombie.transform.position.x;
		// The accordeon starts 350 units left of the zombie, with 100 units of path still beyond
		// the start.
		Arena.Path(c, new Vector3(x - 400, 0, 0), new Vector3(x - 100, 0, 0));
		Accordeon accordeon = Arena.Throw<Accordeon>(c, accordeons);
		Assert.Same(accordeon, c.gameController.activeAccordeons[0]);
		Host.Run(0.5f);
		Assert.Equal(ZombieBehaviours.AttackAccordeon, zombie.behaviour);
		// The attacked accordeon tints the zombie cyan and cuts its walk speed to 0.3 of what it
		// was, within 3 decimal places.
		Assert.Equal(Color.cyan, zombie.zombieAnimatedSprite.color);
		Assert.Equal(speed * 0.3f, zombie.walkSpeed, 3);
		Host.Run(2.2f);
		Assert.Null(c.gameController.activeAccordeons[0]);
		Assert.Equal(0, InUse(accordeons));
		Assert.Equal(ZombieBehaviours.WalkToCatapult, zombie.behaviour);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ChipNDaleFetchesASquirrelToItsLairAndTurnsBackWhenNoneAreLeft()
	{
		Controllers c = Arena.Game();
		Arena.Level(c, 180);
		Transform[] squirrels = Arena.Squirrels(c, -300);
		GameObject g = new GameObject("ChipNDale");
		// The lair is at x -600, 300 units left of the squirrel at -300.
		g.transform.position = new Vector3(-600, 0, 0);
		ChipNDaleAI chip = g.AddComponent<ChipNDaleAI>();
		chip.chipNDaleAnimation = g.AddComponent<Animation>();
		chip.squirrelStretcherPosition = Arena.Child(g, "Stretcher", 0, 1).transform;
		// Init takes the controllers; ChipNDale is given none otherwise.
		chip.Init(c);

		// A 180 s level: 7 * 3 - 15 = 6 s in the lair first.
		Host.Run(5.9f);
		Assert.Equal(ChipNDaleBehaviours.WaitInLair, chip.chipNDaleBehaviour);
		Assert.Equal(-600f, g.transform.position.x);
		Host.Run(0.2f);
		Assert.Equal(ChipNDaleBehaviours.WalkToSquirrel, chip.chipNDaleBehaviour);
		Host.Run(1.5f);
		Assert.Equal(ChipNDaleBehaviours.CarrySquirrelToLair, chip.chipNDaleBehaviour);
		// The fetched squirrel hangs on the stretcher.
		Assert.Same(chip.squirrelStretcherPosition, squirrels[0].parent);
		// A rescued squirrel keeps the Squirrel icon, unlike one eaten by the boss.
		Assert.Equal("Squirrel", c.gameView.squirrelsGUI[0].GetSpriteName());
		Assert.Equal(4, c.gameModel.squirrelsRemaining);
		Assert.Equal(1, c.gameModel.squirrelsRescued);
		Host.Run(1.5f);
		// Within 1.5 s the carried squirrel is destroyed and ChipNDale is back waiting.
		Assert.False(squirrels[0]);
		Assert.Equal(ChipNDaleBehaviours.WaitInLair, chip.chipNDaleBehaviour);

		Host.Run(6.1f);
		Assert.Equal(ChipNDaleBehaviours.WalkToSquirrel, chip.chipNDaleBehaviour);
		// With no squirrels left, ChipNDale turns to escape on the next frame, flipping its x
		// scale negative, and flips it back once in the lair.
		c.gameModel.squirrelsRemaining = 0;
		EngineHost.Step(Frame);
		Assert.Equal(ChipNDaleBehaviours.EscapeToLair, chip.chipNDaleBehaviour);
		Assert.True(g.transform.localScale.x < 0);
		Host.Run(1f);
		Assert.Equal(ChipNDaleBehaviours.WaitInLair, chip.chipNDaleBehaviour);
		Assert.True(g.transform.localScale.x > 0);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TorchesSetZombiesAflameAndSurikensCutTheBodyThenBothGoBackToTheirPools()
	{
		Controllers c = Arena.Game();
		// A burning torch, one per pool.
		ObjectPool torches = Arena.Weapons<Torch>(c, WeaponTypes.Torch, 1, burning: true);
		ObjectPool surikens = Arena.Weapons<Suriken>(c, WeaponTypes.Suriken, 1);
		ZombieAI zombie = Arena.Zombie(c, 400);
		Host.Run(0.5f);
		// The step (20, -25) starts the torch up and to the left of the head, coming down on it.
		Arena.Aim(c, zombie.headCenter.position, new Vector3(20, -25, 0));

		Torch torch = Arena.Throw<Torch>(c, torches);
		// Up to two seconds, stopping as soon as the head is gone.
		for (int i = 0; i < 60 && zombie.headLife > 0; i++)
			EngineHost.Step(Frame);
		// The torch burns the head away and sets the zombie aflame, costing a body life too.
		Assert.Equal(0, zombie.headLife);
		Assert.Equal(1, zombie.bodyLife);
		Assert.True(zombie.flames.emit);
		// The torch stays active after the hit.
		Assert.True(torch.gameObject.active);
		Host.Run(3.1f);
		// The flames go out within 3.1 s.
		Assert.False(zombie.flames.emit);
		// Once grounded it lies three seconds, then fades for one.
		for (int i = 0; i < 30 * 5 && torch.weaponBehaviour == BaseWeapon.WeaponBehaviours.Flying; i++)
			EngineHost.Step(Frame);
		Assert.Equal(BaseWeapon.WeaponBehaviours.Active, torch.weaponBehaviour);
		Host.Run(3.1f);
		Assert.Equal(BaseWeapon.WeaponBehaviours.Disappearing, torch.weaponBehaviour);
		// While fading, the torch is still counted in use.
		Assert.Equal(1, InUse(torches));
		Host.Run(1f);
		Assert.Equal(0, InUse(torches));

		// The step (10, 0) starts the shuriken 160 units left of the body centre, at the same
		// height.
		Arena.Aim(c, zombie.bodyCenter.position, new Vector3(10, 0, 0));
		Arena.Throw<Suriken>(c, surikens);
		Host.Run(0.5f);
		// The shuriken takes the zombie's last body life and returns to its pool within 0.5 s.
		Assert.Equal(0, zombie.bodyLife);
		Assert.Equal(0, InUse(surikens));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void BombsAndMinesCountDownOnTheGroundAndTntOnContactThenTheyExplodeAndGoBackToTheirPools()
	{
		Controllers c = Arena.Game();
		// The ground is at y -200, and the catapult is moved far away to x -5000.
		c.gameView.levelPosition.position = new Vector3(0, -200, 0);
		c.gameView.catapultPosition.position = new Vector3(-5000, -200, 0);
		ObjectPool bombs = Arena.Weapons<Bomb>(c, WeaponTypes.Bomb, 1);
		ObjectPool mines = Arena.Weapons<Mine>(c, WeaponTypes.Mine, 1);
		ObjectPool tnts = Arena.Weapons<TNT>(c, WeaponTypes.TNT, 1);
		Transform camera = Camera.main.transform;

		// The bomb falls towards x -500 and the mine towards 200, each path ending on the ground
		// line.
		Arena.Path(c, new Vector3(-800, 100, 0), new Vector3(-500, -200, 0));
		Bomb bomb = Arena.Throw<Bomb>(c, bombs);
		Arena.Path(c, new Vector3(0, 100, 0), new Vector3(200, -200, 0));
		Mine mine = Arena.Throw<Mine>(c, mines);
		// Each lands, and after two seconds of flight lies two seconds on the ground.
		Host.Run(3.9f);
		Assert.Equal(BaseWeapon.WeaponBehaviours.Flying, bomb.weaponBehaviour);
		Host.Run(0.4f);
		Assert.Equal(BaseWeapon.WeaponBehaviours.Active, bomb.weaponBehaviour);
		// A landed bomb shows a countdown of 10.
		Assert.Equal("10", bomb.countdownText.text);
		Assert.Equal(BaseWeapon.WeaponBehaviours.Active, mine.weaponBehaviour);
		Assert.Equal(Mine.MineStates.Waiting, mine.mineBehaviour);
		// The mine rests on the ground at y -200.
		Assert.Equal(-200f, mine.transform.position.y);

		// A zombie within 300 starts the mine's countdown: five seconds to the blast.
		ZombieAI zombie = Arena.Zombie(c, 350);
		EngineHost.Step(Frame);
		Assert.Equal(Mine.MineStates.Countdown, mine.mineBehaviour);
		Host.Run(1.5f);
		// 1.5 s into the five-second countdown the label shows 4.
		Assert.Equal("4", mine.labelCountdown.text);
		Host.Run(3.5f);
		Assert.Equal(Mine.MineStates.Exploding, mine.mineBehaviour);
		Assert.True(mine.explosion.emit);
		// When it explodes, the mine's image is hidden.
		Assert.False(mine.weaponImage.active);
		// The explosion shakes the camera off its rest point (0, 0, -50) by up to 15 units, and it
		// is back there 2.1 s later.
		Assert.NotEqual(new Vector3(0, 0, -50), camera.position);
		Assert.InRange(Vector3.Distance(new Vector3(0, 0, -50), camera.position), 0f, 15f);
		Host.Run(2.1f);
		Assert.Equal(0, InUse(mines));
		Assert.Equal(new Vector3(0, 0, -50), camera.position);

		// The bomb counts ten seconds down after landing and goes off on the eleventh.
		Assert.True(bomb.gameObject.active);
		Assert.False(bomb.explosion.emit);
		// From the throw, 4.3 + 1/30 + 1.5 + 3.5 + 2.1 + 4 is about 15.4 s. With landing between
		// 3.9 and 4.3 s, that is 11.1 to 11.5 s after landing.
		Host.Run(4f);
		Assert.True(bomb.explosion.emit);
		Assert.False(bomb.weaponImage.active);
		// An exploding bomb's countdown text is empty.
		Assert.Equal("", bomb.countdownText.text);
		Host.Run(2.1f);
		Assert.Equal(0, InUse(bombs));

		// TNT goes off in flight as soon as a zombie's head is within 300.
		Arena.Aim(c, zombie.headCenter.position, new Vector3(30, -25, 0));
		TNT tnt = Arena.Throw<TNT>(c, tnts);
		for (int i = 0; i < 60 && !tnt.explosion.emit; i++)
			EngineHost.Step(Frame);
		Assert.True(tnt.explosion.emit);
		// The TNT explodes 270 to 300 units from the head and takes the zombie's last head life.
		Assert.InRange(Utils.Get2DDistance(zombie.headCenter.position, tnt.transform.position), 270f, 300f);
		Assert.Equal(0, zombie.headLife);
		// It is pooled two seconds after it has come to rest.
		Host.Run(6f);
		Assert.Equal(0, InUse(tnts));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void BombAndMineExplosionsTakeBodyLifeFromTheZombiesWithinTheirRange()
	{
		Controllers c = Arena.Game();
		c.gameView.levelPosition.position = new Vector3(0, -200, 0);
		c.gameView.catapultPosition.position = new Vector3(-5000, -200, 0);
		Arena.Path(c, new Vector3(-800, 100, 0), new Vector3(-500, -200, 0));
		Bomb bomb = Arena.Throw<Bomb>(c, Arena.Weapons<Bomb>(c, WeaponTypes.Bomb, 1));
		Arena.Path(c, new Vector3(0, 100, 0), new Vector3(200, -200, 0));
		Mine mine = Arena.Throw<Mine>(c, Arena.Weapons<Mine>(c, WeaponTypes.Mine, 1));
		// Both weapons have landed after 4.3 s.
		Host.Run(4.3f);
		// A zombie walking up starts the mine's countdown; as it ends the zombie stands 50 beside it.
		ZombieAI atMine = Arena.Zombie(c, 300, 0, body: 3);
		// Far off at x 3000, in slot 1, until it is moved next to the bomb.
		ZombieAI atBomb = Arena.Zombie(c, 3000, 1, body: 3);
		Host.Run(4.8f);
		// After 4.8 s the mine's five-second countdown is nearly over, and the zombie is moved 50
		// beside it just before the blast.
		Beside(atMine, mine.transform);
		Host.Run(0.4f);
		Assert.Equal(Mine.MineStates.Exploding, mine.mineBehaviour);
		// The blast takes one body life, from 3 to 2.
		Assert.Equal(2, atMine.bodyLife);

		// The bomb goes off eleven seconds after landing, with the other zombie 50 beside it.
		Host.Run(5f);
		// 4.3 + 4.8 + 0.4 + 5 = 14.5 s after the throw is 10.2 to 10.6 s after landing, so the
		// bomb has not yet exploded; 0.8 s later it has.
		Assert.False(bomb.explosion.emit);
		Beside(atBomb, bomb.transform);
		Host.Run(0.8f);
		Assert.True(bomb.explosion.emit);
		Assert.Equal(2, atBomb.bodyLife);
		Assert.Empty(EngineHost.Errors);
	}

	static void Beside(ZombieAI zombie, Transform weapon)
	{
		// The body centre moves with the zombie, so adding the offset puts it 50 right of the
		// weapon at the weapon's height; z stays as it was.
		Vector3 offset = weapon.position - zombie.bodyCenter.position;
		zombie.transform.position += new Vector3(offset.x + 50, offset.y, 0);
	}

	[Fact]
	public void TheCameraFollowsTheProjectileSlidesBackToTheCatapultAndScrollsWithinTheLevel()
	{
		Controllers c = Arena.Game();
		Arena.Catapult(c);
		Parallax parallax = Arena.CameraRig(c);
		Transform camera = Camera.main.transform;
		Host.Run(0.1f);
		// At the background's centre the view is 720 high, and the edges lie 1.3 sizes either side.
		Assert.Equal(720f, Camera.main.orthographicSize, 0);
		// The edge lies 1.3 sizes off: 1.5 * 0.65 * 4/3 = 1.3, and 1.3 * 720 = 936, so the
		// expected local x is -936.
		Assert.Equal(-720f * 1.5f * 0.65f * 4f / 3f, c.gameView.cameraRight.localPosition.x, 0);
		Assert.True(parallax.miniMapbackground.renderer.enabled);

		GameObject projectile = new GameObject("Projectile");
		// A bare projectile at x 2000 that does not move, for the camera to follow.
		projectile.transform.position = new Vector3(2000, 300, 0);
		c.catapultController.activeProjectile = projectile;
		c.gameController.cameraFollowProjectile = true;
		Host.Run(1f);
		float followed = camera.position.x;
		// After one second the camera is between 1500 and 2000.
		Assert.InRange(followed, 1500f, 2000f);
		// Farther from the background's centre the view narrows; the far layers trail the camera.
		Assert.True(Camera.main.orthographicSize < 720f);
		// Layer 0 trails the camera at a tenth of its x, offset by -1700; layer 1 keeps its x of
		// 100.
		Assert.Equal(followed * 0.1f - 1700f, parallax.layers[0].transform.localPosition.x, 0);
		Assert.Equal(100f, parallax.layers[1].transform.localPosition.x);

		c.gameView.StartReturningToCatapult();
		Assert.True(c.gameController.cameraReturnToCatapult);
		Host.Run(0.9f);
		// After 0.9 s the camera has not yet moved back.
		Assert.Equal(followed, camera.position.x);
		for (int i = 0; i < 30 * 20 && c.gameController.cameraReturnToCatapult; i++)
			EngineHost.Step(Frame);
		Assert.False(c.gameController.cameraReturnToCatapult);
		// The return ends with the projectile cleared and the camera at the level's left end.
		Assert.Null(c.catapultController.activeProjectile);
		Assert.True(c.sceneMove.ReachedLeft());

		// Dragging the finger left, away from the bunny, scrolls the level right up to its end.
		Input.mousePosition = new Vector3(900, 384, 0);
		Input.mouseButtons[0] = true;
		EngineHost.Step(Frame);
		float before = camera.position.x;
		Input.mousePosition = new Vector3(800, 384, 0);
		EngineHost.Step(Frame);
		// A 100-pixel drag to the left moves the camera more than 100 units to the right.
		Assert.True(camera.position.x > before + 100f);
		// The finger moves on to x 700, 600 and so on down to 200, one frame each, scrolling to
		// the right bound.
		for (int x = 700; x > 100; x -= 100) {
			Input.mousePosition = new Vector3(x, 384, 0);
			EngineHost.Step(Frame);
		}
		Input.mouseButtons[0] = false;
		EngineHost.Step(Frame);
		// The camera stops at the right bound of 3000 plus the edge's local x; with the edge at
		// -936 that is 2064.
		Assert.Equal(3000f + c.gameView.cameraRight.localPosition.x, camera.position.x, 0);

		// A release in the bottom band ends the touch too, so the next press does not jump.
		float end = camera.position.x;
		// The finger is held and moved down to y 50, in the bottom band, and lifted there.
		foreach (Vector3 spot in new[] { new Vector3(200, 384, 0), new Vector3(100, 50, 0) }) {
			Input.mousePosition = spot;
			Input.mouseButtons[0] = true;
			EngineHost.Step(Frame);
		}
		Input.mouseButtons[0] = false;
		EngineHost.Step(Frame);
		Input.mousePosition = new Vector3(700, 384, 0);
		Input.mouseButtons[0] = true;
		EngineHost.Step(Frame);
		Input.mouseButtons[0] = false;
		EngineHost.Step(Frame);
		// The next press and release at x 700 leaves the camera where it was.
		Assert.Equal(end, camera.position.x, 0);

		// Pinching the fingers together zooms out; while two fingers are down the level does not scroll.
		float size = Camera.main.orthographicSize;
		Touch a = new Touch { position = new Vector2(400, 400), deltaPosition = new Vector2(10, 0) };
		Touch b = new Touch { position = new Vector2(600, 400), deltaPosition = new Vector2(-10, 0) };
		// The two fingers, 200 apart, move towards each other by 10 each along x, held for half a
		// second.
		Input.touches = new[] { a, b };
		Host.Run(0.5f);
		Assert.True(c.gameView.GetUserZoom() > 0);
		Assert.True(Camera.main.orthographicSize > size);
		// The touches are cleared so later steps see no fingers.
		Input.touches = new Touch[0];
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TheHeadShakesAroundItsStartAndTheMiniMapDropsItsCircleOnNewDevices()
	{
		// This test needs only a fresh host, not the game scene.
		Host.Fresh();
		GameObject head = new GameObject("Head");
		head.transform.position = new Vector3(100, 50, 0);
		head.AddComponent<HeadShake>();
		for (int i = 0; i < 30; i++) {
			EngineHost.Step(Frame);
			// Each frame the head stays within 0 to 10 units of its start on both axes.
			Assert.InRange(head.transform.position.x, 100f, 110f);
			Assert.InRange(head.transform.position.y, 50f, 60f);
		}

		// A shadow keeps to its object's x and depth, on the level's ground.
		Controllers c = Host.Add<Controllers>();
		c.levelObjects = Host.Add<LevelObjects>();
		c.levelObjects.levelPosition = Arena.At("Level", 0, -200);
		Transform rock = Arena.At("Rock", 300, 50);
		// The rock is placed at depth 20 to show that the shadow keeps its z.
		rock.position = new Vector3(300, 50, 20);
		// The shadow is found by name after one step.
		new GameObject("Shadow").AddComponent<Shadow>().InitShadow(c, rock.gameObject, 2);
		EngineHost.Step(Frame);
		Assert.Equal(new Vector3(300, -200, 20), GameObject.Find("Shadow").transform.position);

		MiniMap oldMap = new GameObject("MiniMap").AddComponent<MiniMap>();
		oldMap.circle = Arena.Child(oldMap.gameObject, "Circle");
		EngineHost.Step(Frame);
		// On the default platform the minimap keeps its circle.
		Assert.True(oldMap.circle);
		// Once the platform is set, the next minimap destroys its circle and moves itself and its
		// bunny child to layer 23.
		Application.platform = RuntimePlatform.OSXEditor;
		MiniMap newMap = new GameObject("MiniMap").AddComponent<MiniMap>();
		newMap.circle = Arena.Child(newMap.gameObject, "Circle");
		GameObject bunny = Arena.Child(newMap.gameObject, "Bunny");
		EngineHost.Step(Frame);
		Assert.False(newMap.circle);
		Assert.Equal(23, newMap.gameObject.layer);
		Assert.Equal(23, bunny.layer);
		Assert.Empty(EngineHost.Errors);
	}
}
