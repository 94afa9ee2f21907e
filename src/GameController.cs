/*
 * Runs one level of a Unity catapult-versus-zombies game. GenerateLevelInfo turns a plist
 * hashtable into a randomized level: zombie stats, timed spawn events, waves and mini-bosses. It
 * hands that level to the game model and then calls Init, which builds the background, catapult,
 * GUI, wave flags and weapon-selection table and leaves play paused. When the player has filled
 * the inventory, BeginGameAfterSelection and FinalizeGameStart place graves, squirrels and the
 * boss and resume play. Each unpaused frame, Update calls UpdateGame to advance time, reloads,
 * notifications and the progress bar and to spawn due zombies into fixed zombieAIs slots. SetGUI
 * switches screens and pauses or resumes the rest through the shared controllers object.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class GameController : MonoBehaviour
{
	public GameObject mapCamera;
	public LevelObjects gameObjects;
	public Controllers controllers;
	public bool cameraFollowProjectile;
	public bool cameraReturnToCatapult;
	public WeaponButtonMask[] weaponMasks;
	public GUIManager guiPause;
	public GUIManager guiGame;
	public GUIManager guiGameOver;
	public GUIManager guiLevelComplete;
	public GUIManager guiInfo;
	public GUIManager guiStory;
	public Camera overlayGUICamera;
	public Camera mapGUICamera;
	public Camera gameGUICamera;
	public tk2dSprite soundOnOffButtonSprite;
	public BossAI bossAI;
	/// <summary>
	/// Slot table of live zombies, indexed by the number handed to each ZombieAI; regular zombies
	/// use indices below maxZombies and mini-bosses use the rest, and a null entry marks a free
	/// slot.
	/// </summary>
	public ZombieAI[] zombieAIs;
	public Rock[] activeRocks;
	public Anvil[] activeAnvils;
	public Accordeon[] activeAccordeons;
	/// <summary>
	/// Multiplier applied to each spawned squirrel's local scale in CreateSquirrels.
	/// </summary>
	int fbxScalingFactor = 30;

	private tk2dSprite[] flags;
	private int weaponsAmount = 6;
	/// <summary>
	/// The six slots the player fills for play; WeaponTypes.None marks an empty slot, and slot
	/// order matches the object pools and reload masks.
	/// </summary>
	public WeaponTypes[] weaponsInventory;
	/// <summary>
	/// Every weapon the player has unlocked or bought, laid out in table order by
	/// InitWeaponsInventory; None marks a free position.
	/// </summary>
	public WeaponTypes[] weaponsTable;
	private int weaponsTableSize = 20;
	public Transform[] weaponIconPositions;
	public Transform[] weaponsSelectTablePositions;
	public Transform[] masks;
	public Transform mapCameraElements;
	public WeaponSelectionButton[] weaponSelectionButtons;

	bool weaponsInited;
	Grave[] graves;
	public bool allowSpawnZombies = false;
	int tableWeaponsNumber;
	int inventoryWeaponsNumber;
	/// <summary>
	/// Per-weapon range values filled by InitWeaponRanges; any weapon not listed there has no key.
	/// </summary>
	public Dictionary<WeaponTypes,int> weaponRange=new Dictionary<WeaponTypes,int>();
	public Dictionary<ZombieTypes,ZombiePlistInfo> zombiePlistInfo=new Dictionary<ZombieTypes,ZombiePlistInfo>();
	/// <summary>
	/// Seconds each weapon has been reloading; a weapon counts as ready once this reaches
	/// WeaponsInfo.GetReloadTime for it.
	/// </summary>
	public Dictionary<WeaponTypes,float> weaponCurrentReloadTime=new Dictionary<WeaponTypes,float>();
	public TextMesh infoTitle;
	public TextMesh InfoDescription;
	public TextMesh storyText;
	public TextMesh coinsText;
	public tk2dSprite infoImage;
	/// <summary>
	/// After InitWeaponsInventory this holds the last unlocked weapon; SetLevelComplete replaces it
	/// with the weapon tied to the next level.
	/// </summary>
	WeaponTypes nextLevelWeapon;
	public bool tutorial=false;
	public float tutorialTimer=0;
	bool notifiedZombiesAreComing;
	bool notifiedFinalWave;
	bool bossCommencedWalk;
	public float bossScaleFactor=2;
	/// <summary>
	/// Number of spawn events in the current level, read in Init; UpdateGame stops spawning once
	/// spawnedZombies reaches it.
	/// </summary>
	int zombieEventsAmount;
	public GameObject catapultVisuals;
	public Transform notificationLabels;
	public AudioListener audioListener;
	public AudioSource soundsEffectSource;
	public AudioSource musicAudioSource;
	public AudioSource hitGroundEffect;
	public ScoreTexts scoreTextsLevelComplete;
	/// <summary>
	/// Seconds since the boss died; UpdateGame waits until it passes 3 before trying to finish the
	/// level.
	/// </summary>
	float bossDeathTimer;
	bool bossDied=false;
	public Transform floor;
	public Transform chipNDalePlaceholder;
	Hashtable plistHashTable;
	public GameObject buttonSkip;
	public GameObject fpsCounter;
	bool completedGame=false;
	public Camera weaponsSelectionCamera;
	private float gameUpdateTime=4;
	SceneMove sceneMove;
	/// <summary>
	/// Number of inventory slots UpdateReloadTimes walks each frame; BeginGameAfterSelection sets
	/// it to the length of weaponSelectionButtons.
	/// </summary>
	int finalWeaponsAmount;
	public Transform buttonPause;
	int spawnedZombies=0;
	/// <summary>
	/// Boundary in zombieAIs between regular and mini-boss slots; Init lowers it to 4 before sizing
	/// the array.
	/// </summary>
	int maxZombies=10;

	/// <summary>
	/// Called when the boss dies, so that UpdateGame starts the delay before the level can
	/// complete.
	/// </summary>
	public void SetBossDied ()
	{
		bossDied = true;
	}

	/// <summary>
	/// Turns off all six GUI screens; SetGUI calls this before it enables the one it wants, so only
	/// one screen is active at a time.
	/// </summary>
	public void DisableGUIs ()
	{
		guiPause.DisableGUI ();
		guiGame.DisableGUI ();
		guiGameOver.DisableGUI ();
		guiLevelComplete.DisableGUI ();
		guiInfo.DisableGUI ();
		guiStory.DisableGUI ();
	}

	public void PlayHitGround ()
	{
		hitGroundEffect.loop = false;
		hitGroundEffect.Play ();
	}

	/// <summary>
	/// Restarts a weapon's reload so that IsWeaponReady reports false until the full reload time
	/// has passed again.
	/// </summary>
	public void SetCurrentReloadTimeZero (WeaponTypes weapon)
	{
		weaponCurrentReloadTime [weapon] = 0;
	}

	/// <summary>
	/// Loads the Android prefab for the zombie type first and falls back to the GameZombies folder;
	/// the prefab is loaded even when spawning is disabled, and the method returns right after
	/// that.
	/// </summary>
	public void SpawnZombie (ZombieTypes zombieToSpawn)
	{
		string gameZombiesPath="GameZombies/";
		GameObject zombiePrefab=Resources.Load("AndroidAssets/AndroidZombies/"+zombieToSpawn.ToString()+"Android") as GameObject;
		if(zombiePrefab==null)
		 zombiePrefab=Resources.Load(gameZombiesPath+zombieToSpawn.ToString()) as GameObject;
		if (!allowSpawnZombies)
			return;

		
		if (zombiePrefab == null) {
			Debug.LogError ("zombie prefab " + zombieToSpawn + " not found");
			return;
		}
		Debug.Log ("spawning zombie "+zombieToSpawn);
		// Picks a random grave, so CreateGraves must have filled graves before any spawn reaches
		// this point.
		int graveNumber = UnityEngine.Random.Range (0, graves.Length);
		Vector3 pos = graves [graveNumber].transform.position;
		GameObject zombie = Instantiate (zombiePrefab, pos, Quaternion.identity) as GameObject;
		ZombieAI zombieAI = zombie.GetComponent<ZombieAI> ();
		bool isBoss=zombieAI.isBoss();
		// Bosses take a slot from the upper range of zombieAIs, and regular zombies take one from
		// the lower range.
		int zombieAINumber = AddZombieToAIlist (zombieAI,isBoss);
		// Each slot gets its own depth: slot 0 moves 50 units back and slot 2 moves 100, so
		// zombies in different slots do not share a depth; every zombie also rises 20 units.
		zombie.transform.Translate (new Vector3 (0, 20, -(50 + zombieAINumber * 25)));; 
		graves [graveNumber].PlayAnimation ();
		graves [graveNumber].audio.volume = UnityEngine.Random.value;
		graves [graveNumber].audio.PlayOneShot (SoundsRegistry.GetRandomZombieSound ());
		zombieAI.controllers = controllers;
		zombieAI.zombieAINumber = zombieAINumber;
		// zombiePlistInfo must already hold this type, which GenerateLevelInfo adds for every
		// zombie in the plist; a missing key throws.
		zombieAI.InitFromPlist (zombiePlistInfo [zombieToSpawn]);
		zombie.transform.parent = controllers.gameView.zombiesContainer;
		// -1 means every slot in the zombie's range was taken, so the instance is removed again.
		if(zombieAINumber==-1)
			Destroy(zombie);
	}

	/// <summary>
	/// Places the level's boss at the view's boss position and keeps its BossAI in bossAI, which
	/// UpdateGame later orders to walk to the catapult.
	/// </summary>
	public void SpawnBoss (ZombieTypes zombieToSpawn)
	{
		if (!allowSpawnZombies)
			return;
		
		GameObject bossPrefab = Resources.Load ("GameBosses/" + zombieToSpawn.ToString () + "Boss") as GameObject;
		
		if (bossPrefab == null) {
			Debug.LogError ("zombie boss prefab " + zombieToSpawn + " not found");
			return;
		}
		Vector3 pos = controllers.gameView.bossPosition.transform.position;
		GameObject boss = Instantiate (bossPrefab, pos, Quaternion.identity) as GameObject;
		bossAI = boss.GetComponent<BossAI> ();
		bossAI.controllers = controllers;
		boss.transform.parent = controllers.gameView.zombiesContainer;

		bossAI.InitFromPlist (zombiePlistInfo [zombieToSpawn]);
	}

	/// <summary>
	/// Claims the first free slot in the zombie's range and returns its index. With maxZombies 4
	/// and 9 slots, regular zombies use 0 to 3 and mini-bosses use 4 to 8. Returns -1 when that
	/// range is full.
	/// </summary>
	int AddZombieToAIlist (ZombieAI zombieAI, bool isMiniBoss)
	{
		if (!isMiniBoss) {
			for (int i = 0; i < maxZombies; i++) {
				if (zombieAIs [i] == null) {
					zombieAIs [i] = zombieAI;
					return i;
				}
			}
		}
		if (isMiniBoss) {
			for (int i = maxZombies; i < zombieAIs.Length; i++) {
				if (zombieAIs [i] == null) {
					zombieAIs [i] = zombieAI;
					return i;
				}
			}
		}
		return -1;
	}

	/// <summary>
	/// Frees a slot so later spawns can reuse the index; zombie counts are taken by counting the
	/// non-null entries.
	/// </summary>
	public void RemoveZombieFromAIList (int zombieNumber)
	{
		zombieAIs [zombieNumber] = null;
	}

	/// <summary>
	/// Compares elapsed reload against the weapon's full reload time; an empty slot is never ready.
	/// </summary>
	public bool IsWeaponReady (WeaponTypes weapon)
	{
		if (weapon == WeaponTypes.None)
			return false;
		return weaponCurrentReloadTime [weapon] >= WeaponsInfo.GetReloadTime (weapon);
	}

	public void NullifyWeaponInventorySlot (int slotNumber)
	{
		weaponsInventory [slotNumber] = WeaponTypes.None;
	}
	public void NullifyWeaponTableSlot(int slotNumber)
	{
		weaponsTable[slotNumber]=WeaponTypes.None;
	}
	/// <summary>
	/// Takes the first empty inventory slot and writes the weapon into it; returns its index, or -1
	/// when all six slots are used.
	/// </summary>
	public int FindFreeWeaponInventorySlot (WeaponTypes weaponToSet)
	{
		for (int i = 0; i < weaponsInventory.Length; i++) {
			if (weaponsInventory [i] == WeaponTypes.None) {
				weaponsInventory [i] = weaponToSet;
				return i;
			}
		}
		return -1;
	}
	/// <summary>
	/// Same first-free-slot claim as for the inventory, but over the weapon table.
	/// </summary>
	public int FindFreeWeaponsTableSlot(WeaponTypes weaponToSet)
	{
		for(int i=0;i<weaponsTable.Length;i++)
		{
			Debug.Log(weaponsTable[i]);
			if(weaponsTable[i]==WeaponTypes.None)
			{
				weaponsTable[i]=weaponToSet;
				return i;
			}
		}
		return -1;
	}
	/// <summary>
	/// Gives every weapon from Axe to BurningAccordeon a zero reload entry and wraps each of the
	/// six mask transforms; must run before UpdateReloadTimes reads either one.
	/// </summary>
	void InitReloadTimes ()
	{
		// Relies on the weapon enum being contiguous from Axe to BurningAccordeon.
		for (WeaponTypes weapon=WeaponTypes.Axe; weapon<=WeaponTypes.BurningAccordeon; weapon++) {
			SetCurrentReloadTimeZero (weapon);
		}
		weaponMasks = new WeaponButtonMask[weaponsAmount];
		for (int i = 0; i < weaponsAmount; i++) {
			weaponMasks [i] = new WeaponButtonMask (masks [i]);
		}
		weaponsInited = true;
	}

	/// <summary>
	/// Does nothing until the game model reports the weapons selected. For each inventory slot it
	/// adds frame time up to the reload limit and shrinks the slot's mask by the fraction done.
	/// </summary>
	void UpdateReloadTimes ()
	{
		if (!controllers.gameModel.selectedWeapons)
			return;
		for (int i = 0; i < finalWeaponsAmount; i++) {
			WeaponTypes weapon = weaponsInventory [i];
			if (weaponCurrentReloadTime [weapon] < WeaponsInfo.GetReloadTime (weapon))
				weaponCurrentReloadTime [weapon] += Time.deltaTime;
			// Mask height is maxSize times (1 - elapsed/reload): with maxSize 1, reload 2 and 0.5
			// s elapsed it is 0.75, and it reaches 0 when the weapon is ready.
			float maskScale = weaponMasks [i].maxSize - weaponMasks [i].maxSize 
				* (weaponCurrentReloadTime [weapon] / WeaponsInfo.GetReloadTime (weapon));
			weaponMasks [i].mask.localScale = Utils.SetY (weaponMasks [i].mask.localScale, maskScale);

		}
		// If the catapult has no weapon selected and the previous weapon has finished reloading,
		// that weapon is selected again automatically.
		WeaponTypes previousWeapon=controllers.catapultController.previousWeapon;
		if (controllers.catapultController.selectedWeapon == WeaponTypes.None && 
			weaponCurrentReloadTime [previousWeapon] >= WeaponsInfo.GetReloadTime (previousWeapon))
			controllers.catapultController.SelectWeapon (previousWeapon);

	}

	/// <summary>
	/// Assigns a fixed range value to each weapon type; later assignments replace earlier ones for
	/// the same key.
	/// </summary>
	void InitWeaponRanges ()
	{
		weaponRange [WeaponTypes.Axe] = 60;
		weaponRange [WeaponTypes.Anvil] = 50;
		weaponRange [WeaponTypes.TNT] = 300;
		weaponRange [WeaponTypes.Mine] = 0;
		weaponRange [WeaponTypes.Rock] = 60;
		weaponRange [WeaponTypes.Accordeon] = 150;
		weaponRange [WeaponTypes.Torch] = 50;
		weaponRange [WeaponTypes.Suriken] = 15;
		weaponRange [WeaponTypes.BurningAxe] = 15;
		weaponRange [WeaponTypes.DoubleAxe] = 35;
		weaponRange [WeaponTypes.Dynamite] = 65;
		weaponRange [WeaponTypes.Bomb] = 15;
		weaponRange [WeaponTypes.DynamitePack] = 65;
		weaponRange [WeaponTypes.SawBlade] = 25;
		weaponRange [WeaponTypes.Molotov] = 35;
		weaponRange [WeaponTypes.BurningDoubleAxe] = 45;
		weaponRange [WeaponTypes.BurningRock] = 35;
		// This overwrites the Accordeon range of 150 set above, so 55 is what takes effect.
		weaponRange [WeaponTypes.Accordeon] = 55;
		weaponRange [WeaponTypes.Granade] = 15;
		weaponRange [WeaponTypes.GoldenBomb] = 55;
		weaponRange [WeaponTypes.BurningAccordeon] = 15;
	
	}

	/// <summary>
	/// Builds the visuals of the catapult the player chose, parents them at the catapult anchor,
	/// and passes their parts (loaded ammo, flame, rope points) to the catapult controller before
	/// calling its Init.
	/// </summary>
	void CreateCatapult ()
	{
		int catapultNumber = CatapultsRegistry.GetCatapultSelected ();
		catapultVisuals = Instantiate (controllers.gamePrefabs.catapultVisualsPrefabs [catapultNumber], 
			controllers.gameView.catapultVisualsPosition.position, Quaternion.identity) as GameObject;
		catapultVisuals.transform.parent = controllers.gameView.catapultVisualsPosition;
		catapultVisuals.transform.localPosition = Vector3.zero;
		
		controllers.catapultController.catapultParts = catapultVisuals.GetComponent<CatapultParts> ();
		controllers.catapultController.activeProjectile = controllers.catapultController.catapultParts.loadedAmmo;
		controllers.catapultController.flame = controllers.catapultController.catapultParts.flame;
		
		controllers.drawCatapultRopes.SetRopeTransform (0, controllers.catapultController.catapultParts.rope1Pos1);
		controllers.drawCatapultRopes.SetRopeTransform (1, controllers.catapultController.catapultParts.rope1Pos2);
		controllers.drawCatapultRopes.SetRopeTransform (2, controllers.catapultController.catapultParts.rope2Pos1);
		controllers.catapultController.Init (catapultNumber); 
	}
	void AttemptChartBoost ()
	{
	}
	/// <summary>
	/// Keeps a level counter in PlayerPrefs and shows a popup every third level started. The stored
	/// value (1 when absent) is incremented, and at 3 or more the popup is shown and the counter
	/// reset to 0. Example: a stored 2 becomes 3, the popup shows, and 0 is saved. Nothing happens
	/// when the scene was reached by returning from the store.
	/// </summary>
	void AttemptBeldeVik ()
	{
		if(StoreRegistry.GetReturningFromStore()) return;
		int levelsSkipNumber=PlayerPrefs.GetInt(BRAVERIABinding.BRAVERIA_LEVEL_COUNTER,1);
		Debug.Log("BeldeVik levelsSkipNumber "+levelsSkipNumber);
		levelsSkipNumber++;
		PlayerPrefs.SetInt(BRAVERIABinding.BRAVERIA_LEVEL_COUNTER,levelsSkipNumber);
		if(levelsSkipNumber>=3){
			Debug.Log("showing BeldeVik");
			BRAVERIABinding.ShowPopup();
			levelsSkipNumber=0;
		}
		PlayerPrefs.SetInt(BRAVERIABinding.BRAVERIA_LEVEL_COUNTER,levelsSkipNumber);

	}
	/// <summary>
	/// Builds the level scene; GenerateLevelInfo calls it after setting the level, and
	/// CreateWaveFlags and the zombie event count depend on that level. The scene stays paused for
	/// weapon selection until BeginGameAfterSelection starts play.
	/// </summary>
	public void Init (Hashtable plistHashTable)
	{
		// Outside developer builds the skip button and FPS counter are removed.
		if(DeviceTypes.GetDeviceDeveloperVersion()==false)
		{
			Destroy(buttonSkip);
			Destroy(fpsCounter);
		}
		this.plistHashTable = plistHashTable;
		controllers.gameModel.InitModel ();
		controllers.drawCatapultRopes.Init ();
		controllers.drawParabola.Init ();
		AttemptChartBoost();
		AttemptBeldeVik();
		controllers.scrollLevel.Init ();
		controllers.gameView.Init ();
		controllers.dragBunnyCS.Init ();
		if(DeviceTypes.GetDeviceType()==DeviceTypesList.Iphone)
		notificationLabels.position = Utils.SetY (notificationLabels.position, -200);
		controllers.gameView.weaponsTablePlank.gameObject.SetActiveRecursively(true);
		CreateCatapult ();
		LevelRegistry.Init ();
		InitWeaponRanges ();
		
		SoundOnOff.LoadAudioListenerVolume ();
		InitReloadTimes ();				
		// SetGUI unpauses while showing the game screen; the pause further down puts the scene
		// back into the paused selection state.
		SetGUI (guiGame);
		CreateWaveFlags ();
		int backgroundNumber = LevelRegistry.GetSelectedLocation (); 
		// LoadBackground must run before levelObjects.Init and SetHeightAdjust, because it assigns
		// the parallax those calls read.
		if (!LoadBackground (backgroundNumber))
			return;
		Debug.Log ("backgroundNumber=" + backgroundNumber);
		Debug.Log ("levelNumber=" + LevelRegistry.GetSelectedLevel ());
		StoreRegistry.SetReturningFromStore (false);
		controllers.levelObjects.Init ();
		controllers.gameView.SetHeightAdjust (controllers.gameView.parralax.GetHeightAdjust ());
		InitWeaponsInventory ();
		SetGamePaused (true);


		activeAnvils = new Anvil[5];
		activeRocks = new Rock[5];
		activeAccordeons = new Accordeon[5];
		maxZombies=10;
		int maxBosses=5;
		Debug.Log("screen aspect="+Utils.GetSceneAspect());
		// The 10 set above is replaced here, so the slot array gets 4 regular slots plus 5 boss
		// slots.
		maxZombies=4;
		// The pause button moves 30 units left for aspects wider than 1.5 and another 30 beyond
		// 1.59, so a 16:9 screen (about 1.78) gets -60.
		if(Utils.GetSceneAspect()>1.5f)
		{
			buttonPause.transform.Translate(new Vector3(-30,0,0));
		}
		if(Utils.GetSceneAspect()>1.59f)
		{
			buttonPause.transform.Translate(new Vector3(-30,0,0));
		}
		// The zombie slot array must exist before UpdateGame iterates it.
		zombieAIs = new ZombieAI[maxZombies + maxBosses];
		// Per-device viewport and position values for the minimap camera and its elements follow;
		// the blocks below then override some of them per background.
		if(DeviceTypes.GetDeviceType()==DeviceTypesList.Iphone)
		{
			Rect mapCameraRect=mapCamera.camera.rect;
			mapCameraRect.x=0.55f;
			mapCameraRect.y=0.4f;
			mapCamera.camera.rect=mapCameraRect;
			mapCamera.transform.position=Utils.SetY(mapCamera.transform.position,-1903.706f);
			mapCameraElements.transform.position=Utils.SetY(mapCameraElements.transform.position,2434.11f);
		}
		// The floor is looked up by name in the scene, and its height is then set per background.
		floor = GameObject.Find ("Floor").transform;
		if (backgroundNumber == 0 || backgroundNumber == 1) {
						if (DeviceTypes.GetDeviceType () == DeviceTypesList.Iphone) {
								mapCameraElements.transform.localPosition = Utils.SetY (mapCameraElements.transform.localPosition, 2407.674f);
								Debug.Log ("\tmapCameraElements.transform.position.y=" + mapCameraElements.transform.position.y);
						}
				}
		if (backgroundNumber == 0 && DeviceTypes.GetDeviceType () == DeviceTypesList.Ipad) {
			mapCamera.transform.position=new Vector3(1478.091f,-1819.547f,-924.0488f);
						mapCameraElements.transform.localPosition = new Vector3 (216.8699f, 2348.312f, 532.6365f);
				}
		if (backgroundNumber == 1 && DeviceTypes.GetDeviceType() == DeviceTypesList.Iphone) {
					controllers.gameView.parralax.miniMapbackground.transform.localPosition = Utils.SetY (controllers.gameView.parralax.miniMapbackground.transform.localPosition, 197.3007f);
			mapCamera.transform.position=new Vector3(942.9457f,-1682.313f,-88.75f);
			mapCameraElements.transform.localPosition=Utils.SetY(mapCameraElements.transform.localPosition,2388.253f);
					controllers.gameView.levelMapXAdjust = 450;
				} else if (backgroundNumber == 1 && DeviceTypes.GetDeviceType () == DeviceTypesList.Ipad) {
					controllers.gameView.parralax.miniMapbackground.transform.localPosition = Utils.SetY (controllers.gameView.parralax.miniMapbackground.transform.localPosition, 197.3007f);
			mapCamera.transform.position=new Vector3(989.6328f,-1682.313f,-924.0488f);
					mapCameraElements.transform.localPosition = Utils.SetY (mapCameraElements.transform.localPosition, 2388.253f);
					controllers.gameView.levelMapXAdjust = 450;
				}
				if (backgroundNumber == 2 && DeviceTypes.GetDeviceType () == DeviceTypesList.Iphone) {
					chipNDalePlaceholder.localPosition = Utils.SetZ (chipNDalePlaceholder.localPosition, -270.9579f);
					controllers.gameView.parralax.miniMapbackground.transform.localPosition = Utils.SetY (controllers.gameView.parralax.miniMapbackground.transform.localPosition, 206.4059f);
			mapCamera.transform.position=new Vector3(942.9457f,-1773.014f,-88.75f);
			mapCameraElements.transform.localPosition=Utils.SetY(mapCameraElements.transform.localPosition,2429.917f);
					controllers.gameView.levelMapXAdjust = 450;
				} else if (backgroundNumber == 2 && DeviceTypes.GetDeviceType () == DeviceTypesList.Ipad) {
					chipNDalePlaceholder.localPosition = Utils.SetZ (chipNDalePlaceholder.localPosition, -270.9579f);
					controllers.gameView.parralax.miniMapbackground.transform.localPosition = Utils.SetY (controllers.gameView.parralax.miniMapbackground.transform.localPosition, 260.1998f);
			mapCamera.transform.position=new Vector3(989.6328f,-1614.688f,-924.0488f);
					mapCameraElements.transform.localPosition = Utils.SetY (mapCameraElements.transform.localPosition, 2325.947f);
					controllers.gameView.levelMapXAdjust = 450;
				} else if (backgroundNumber == 3 && DeviceTypes.GetDeviceType () == DeviceTypesList.Ipad) {
					chipNDalePlaceholder.localPosition = Utils.SetZ (chipNDalePlaceholder.localPosition, -245.9167f);
					controllers.gameView.parralax.miniMapbackground.transform.localPosition = Utils.SetY (controllers.gameView.parralax.miniMapbackground.transform.localPosition, 99.68715f);
			mapCamera.transform.position=new Vector3(988.0223f,-1698.935f,-88.75f);
			mapCameraElements.transform.localPosition=Utils.SetY(mapCameraElements.transform.localPosition,2325.902f);
					mapCameraElements.transform.localPosition = Utils.SetZ (mapCameraElements.transform.localPosition, -22.49274f);
					controllers.gameView.levelMapXAdjust = 450;
				} else if (backgroundNumber == 3 && DeviceTypes.GetDeviceType () == DeviceTypesList.Iphone) {
					chipNDalePlaceholder.localPosition = Utils.SetZ (chipNDalePlaceholder.localPosition, -245.9167f);
					controllers.gameView.parralax.miniMapbackground.transform.localPosition = Utils.SetY (controllers.gameView.parralax.miniMapbackground.transform.localPosition, 81.4469f);
			mapCamera.transform.position=new Vector3(938.3301f,-1817.586f,-924.0488f);
			mapCameraElements.transform.localPosition=Utils.SetY(mapCameraElements.transform.localPosition,2393.632f);
					controllers.gameView.levelMapXAdjust = 450;
					mapCameraElements.transform.localPosition = Utils.SetZ (mapCameraElements.transform.localPosition, -22.49274f);
				} else if (backgroundNumber == 4 && DeviceTypes.GetDeviceType () == DeviceTypesList.Iphone) {
			mapCamera.transform.position=Utils.SetX(mapCamera.transform.position,941.6691f);
					mapCameraElements.transform.localPosition=Utils.SetY(mapCameraElements.transform.localPosition,2393.632f);
					mapCamera.transform.position = Utils.SetY (mapCamera.transform.position, -1772.5171f);
					controllers.gameView.parralax.miniMapbackground.transform.localPosition = Utils.SetY (controllers.gameView.parralax.miniMapbackground.transform.localPosition, 198.2052f);
					controllers.gameView.levelMapXAdjust = 450;
				} else if (backgroundNumber == 4 && DeviceTypes.GetDeviceType () == DeviceTypesList.Ipad) {
			mapCamera.transform.position=Utils.SetX(mapCamera.transform.position,941.6691f);
			mapCamera.transform.position=Utils.SetY(mapCamera.transform.position,-1584.257f);
					controllers.gameView.parralax.miniMapbackground.transform.localPosition = Utils.SetY (controllers.gameView.parralax.miniMapbackground.transform.localPosition, 231.3302f);
					mapCameraElements.transform.localPosition = Utils.SetY (mapCameraElements.transform.localPosition, 2244.625f);
					controllers.gameView.levelMapXAdjust = 450;
				}




		if (backgroundNumber == 1) {
			floor.localPosition=Utils.SetY(floor.localPosition,-131.3033f);
		}
		if (backgroundNumber == 2) {
			floor.localPosition=Utils.SetY(floor.localPosition,-73.52696f);
		}
		if (backgroundNumber == 3) {
			floor.localPosition=Utils.SetY(floor.localPosition,-134.2806f);
		}
		if (backgroundNumber == 4) {
			floor.localPosition=Utils.SetY(floor.localPosition,-74.83734f);
		}
		// Starts the main camera 150 units right, plus 80 on screens wider than 1.55.
		Camera.mainCamera.transform.Translate (new Vector3 (150, 0, 0));
		if(Utils.GetSceneAspect()>1.55f)
		{
			Camera.mainCamera.transform.Translate (new Vector3 (80, 0, 0));
		}
		// One UpdateGame call here has no effect unless spawning is already allowed, since
		// UpdateGame returns early otherwise.
		UpdateGame ();
		UpdateZombieCounter ();
		zombieEventsAmount = controllers.gameModel.currentLevel.GetZombieEventsAmount ();
		controllers.gameView.parralax.SetMiniMapBackground(LevelRegistry.GetSelectedLocation());
		UpdateCoinsText ();
		controllers.sepiaToneEffect.enabled=true;
	}

	/// <summary>
	/// Resets the six inventory slots and the twenty table slots to None, then places an icon for
	/// each weapon that has been reached or bought in the next table position. Table order follows
	/// enum order from Axe to BurningAccordeon, and tableWeaponsNumber counts the icons placed.
	/// </summary>
	public void InitWeaponsInventory ()
	{
		int selectedWeaponsSlot = 0;
		weaponsInventory = new WeaponTypes[weaponsAmount];
		weaponsTable=new WeaponTypes[weaponsTableSize];
		weaponSelectionButtons = new WeaponSelectionButton[weaponsAmount];
		for (int i = 0; i < weaponsAmount; i++)
			weaponsInventory [i] = WeaponTypes.None;
		for(int i=0;i<weaponsTableSize;i++)
			weaponsTable[i]=WeaponTypes.None;
		int locationNumber = LevelRegistry.GetSelectedLocation ();
		int levelNumber = LevelRegistry.GetSelectedLevel ();
		for (WeaponTypes weaponType=WeaponTypes.Axe; weaponType<=WeaponTypes.BurningAccordeon; weaponType++) {
						if (WeaponsInfo.GetWeaponReached (weaponType)|| StoreRegistry.GetWeaponPurchased(weaponType)) {
								// The icon sits 10 units in front of its table anchor and is
								// parented to it.
								Vector3 pos = weaponsSelectTablePositions [selectedWeaponsSlot].position;
								pos.z -= 10;
								GameObject weaponIcon = Instantiate (controllers.gamePrefabs.weaponIcon, pos, Quaternion.identity) as GameObject;
								weaponIcon.GetComponent<tk2dSprite> ().SetSpriteIdByName ("Icon" + weaponType.ToString ());
								weaponIcon.GetComponent<WeaponSelectionButton> ().Init (controllers, selectedWeaponsSlot);
								weaponIcon.transform.parent = weaponsSelectTablePositions [selectedWeaponsSlot];
								tk2dButtonSelectWeapon buttonCS = weaponIcon.GetComponent<tk2dButtonSelectWeapon> ();
								buttonCS.viewCamera = this.gameGUICamera;
								// The button carries its weapon type as its message, so a press
								// identifies the weapon it shows.
								buttonCS.message = weaponType;
								weaponsTable[selectedWeaponsSlot]=weaponType;
								tableWeaponsNumber++;
								selectedWeaponsSlot++;
								nextLevelWeapon = weaponType;
						}
				}
	}

	/// <summary>
	/// Places one flag per wave along the progress bar, at the wave's share of the level length.
	/// Example: a wave at 40 s in an 80 s level with a bar distance of 200 moves the flag 100 units
	/// along, since subtracting the negated product adds it.
	/// </summary>
	void CreateWaveFlags ()
	{
		int wavesAmount = controllers.gameModel.currentLevel.GetWavesAmount ();
		flags = new tk2dSprite[wavesAmount];
		for (int i = 0; i < wavesAmount; i++) {
			Vector3 flagPos = controllers.gameView.flagStartPosition.localPosition;
			float waveTimeFraction = controllers.gameModel.currentLevel.GetWaveTime (i) / controllers.gameModel.currentLevel.GetGameLength ();
			flagPos.x -= waveTimeFraction * -controllers.gameView.greenBarDistance ;
			GameObject flag = Instantiate (controllers.gamePrefabs.flag, flagPos, Quaternion.identity) as GameObject;
			flag.transform.parent = controllers.gameView.flagStartPosition.parent;
			flag.transform.localPosition = flagPos;
			flags [i] = flag.GetComponent<tk2dSprite> ();
		}
	}
	/// <summary>
	/// Unity's per-frame hook; all level logic runs only while the game model is unpaused.
	/// </summary>
	void Update ()
	{
		if (!controllers.gameModel.isGamePaused)
			UpdateGame ();

	}

	/// <summary>
	/// Counts occupied zombie slots and stores the count in the game model; GetZombiesOnField
	/// computes the same count without storing it.
	/// </summary>
	public void UpdateZombieCounter ()
	{
		int zombiesOnField = 0;
		for (int i = 0; i < zombieAIs.Length; i++) {
			if (zombieAIs [i] != null)
				zombiesOnField++;
		}
		controllers.gameModel.zombiesOnField = zombiesOnField;
	}
	public int GetZombiesOnField()
	{
		int zombiesOnField = 0;
		for (int i = 0; i < zombieAIs.Length; i++) {
			if (zombieAIs [i] != null)
				zombiesOnField++;
		}
		return zombiesOnField;
	}
	/// <summary>
	/// True while elapsed level time is below the level's length in seconds.
	/// </summary>
	public bool IsTimeLeft ()
	{
		return controllers.gameModel.gameProgressCurrent < controllers.gameModel.currentLevel.GetGameLength ();
	}
	
	/// <summary>
	/// Per-frame level logic. While time is left it adds frame time. On the first frame without
	/// time left it sends the boss walking. After the boss has died it waits 3 seconds, then asks
	/// TrySetLevelComplete to finish.
	/// </summary>
	void UpdateGame ()
	{
		if (!allowSpawnZombies)
			return;
		controllers.gameView.UpdateGameView ();
		UpdateReloadTimes ();

		if (IsTimeLeft ()) {
				controllers.gameModel.gameProgressCurrent+=Time.deltaTime;
		} else if (!bossCommencedWalk) {
			bossAI.CommenceWalkToCatapult ();
			bossCommencedWalk = true;
		}
		else if(bossDied)
		{
			bossDeathTimer+=Time.deltaTime;
			if(bossDeathTimer>3)
				TrySetLevelComplete(true);
		}
		float gamePos = controllers.gameModel.gameProgressCurrent;
		int gameLength = controllers.gameModel.currentLevel.GetGameLength ();
		// The zombies-coming notice fires once after 5 s. The final-wave notice shares this
		// else-if, so it can only fire on a later frame, 4 s after the final wave's time.
		if (gamePos > 5 && !notifiedZombiesAreComing) {
			controllers.playerNotifications.NotifyZombiesAreComing ();
			notifiedZombiesAreComing = true;
		} else if (gamePos > controllers.gameModel.GetFinalWaveTime () + 4 && !notifiedFinalWave) {
			controllers.playerNotifications.NotifyFinalWave ();
			notifiedFinalWave = true;
		}
		// Fraction of the level elapsed; for example 30 s of 80 gives 0.375, placing the green bar
		// 37.5% of greenBarDistance past its start.
		float greenBarPercent = gamePos / gameLength;
		float greenBarCurrentX = controllers.gameView.greenBarStartX + greenBarPercent * controllers.gameView.greenBarDistance;
		controllers.gameView.greenBar.localPosition = new Vector3 (greenBarCurrentX, controllers.gameView.greenBar.localPosition.y, controllers.gameView.greenBar.localPosition.z);
		
		
		if (controllers.catapultController.draggingBunny || cameraFollowProjectile)
			allowSwipe (false);
		else
			allowSwipe (true);
		
		
		// Announces the current wave once the bar passes its time, provided it has not been
		// announced and it exists; the wave's flag turns to FlagDown and both wave counters
		// advance.
		if (greenBarPercent > controllers.gameModel.GetTimeToWave () && 
			controllers.gameModel.announcedWave < controllers.gameModel.currentWave && 
			controllers.gameModel.currentWave < controllers.gameModel.currentLevel.GetWavesAmount ()) {
						int waveNumber = controllers.gameModel.currentWave;
						controllers.playerNotifications.NotifyWave (waveNumber);
						flags [waveNumber].SetSpriteIdByName ("FlagDown");
						controllers.gameModel.announcedWave++;
						controllers.gameModel.currentWave++;
				}
		// At most one zombie event is handled per frame; the events were sorted by time in
		// GenerateLevelInfo and SetNextEvent moves to the next. spawnedZombies caps the count at
		// the number of events.
		if (controllers.gameModel.currentLevel.HasCurrentEventArrived (controllers.gameModel.gameProgressCurrent)&&spawnedZombies<zombieEventsAmount) {
			ZombieTypes zombieType = controllers.gameModel.currentLevel.GetCurrentEventsZombie ();
			SpawnZombie (zombieType);
			UpdateZombieCounter ();
			controllers.gameModel.currentLevel.SetNextEvent ();
			spawnedZombies++;
				}
	}
	
	public void allowSwipe (bool allow)
	{
	}
//-Click-Buttins-Events--------------------------------------------------------
	public void OnButtonPause ()
	{
		if (!controllers.gameModel.isGamePaused) {
			musicAudioSource.volume = 0;
			SetGameWeaponSoundsEnabled (false);
			SetGUI (guiPause);
		} else
			OnLoadMainMenu ();

	}

	/// <summary>
	/// Mutes music and weapon sounds, plays the failure sound and shows the game-over screen, which
	/// pauses the level through SetGUI.
	/// </summary>
	public void SetGameOver ()
	{
		musicAudioSource.volume = 0;
		SetGameWeaponSoundsEnabled (false);
		PlaySoundEffect ("Level_failed");
		SetGUI (guiGameOver);
	}

	//-Gameplay---------GUI-Controlled-----------------------
	public void SetAdditionalGameGUICameras (bool isActive)
	{
		mapGUICamera.enabled = isActive;
	}

	/// <summary>
	/// The game screen enables the minimap camera and resumes play. Any other screen disables that
	/// camera, refreshes its ScoreTexts if it has one, and pauses. All screens are disabled before
	/// the target is enabled, so the target ends up on.
	/// </summary>
	public void SetGUI (GUIManager guiToSet)
	{
		bool weaponSelectionVisisble;
		if (guiToSet == guiGame) {
			SetAdditionalGameGUICameras (true);
			weaponSelectionVisisble = false;
			SetGamePaused (false);
		} else {
			SetAdditionalGameGUICameras (false);
			weaponSelectionVisisble = true;
			if (guiToSet.GetComponent<ScoreTexts> ())
				guiToSet.GetComponent<ScoreTexts> ().UpdateText ();
			SetGamePaused (true);
		}
		DisableGUIs ();
		guiToSet.EnableGUI ();
	}

	/// <summary>
	/// Applies one pause state to everything that runs during play: catapult and zombie sounds, the
	/// model flag, drag and scroll input, object pools and zombie animations. It also always hides
	/// the weapon-selection display.
	/// </summary>
	void SetGamePaused (bool isPaused)
	{
		controllers.catapultController.SetSoundEnabled (!isPaused);
		SetZombieSoundsEnabled (!isPaused);
		controllers.gameModel.isGamePaused = isPaused;
		controllers.dragBunnyCS.enabled = !isPaused;
		controllers.scrollLevel.enabled = !isPaused;
		controllers.pauseMenu.UpdateText ();
		controllers.gameView.DisplayWeaponsSelection(false,false);
		SetGameElementsPaused (isPaused);
		for (int i = 0; i < zombieAIs.Length; i++) {
			if (zombieAIs [i] != null)
				zombieAIs [i].SetAnimationsEnabled (!isPaused);
		}
	}

	/// <summary>
	/// Resumes after pause and restores the weapon-selection display to what it was before pausing,
	/// through the view's remembered flag.
	/// </summary>
	public void OnButtonBackToGame ()
	{
		musicAudioSource.volume = 1;
		SetGameWeaponSoundsEnabled (true);
		SetGUI (guiGame);
		controllers.gameView.DisplayWeaponsSelection (controllers.gameView.rememberedWeaponsSelectionVisible,false);
	}
	
	/// <summary>
	/// Zombie slots and the boss are checked before use, so this works before either exists.
	/// </summary>
	public void SetZombieSoundsEnabled (bool isEnabled)
	{
		if (zombieAIs != null) {
						for (int i = 0; i < zombieAIs.Length; i++) {
								if (zombieAIs [i])
										zombieAIs [i].SetSoundEnabled (isEnabled);
						}
				}
		if (bossAI) 
						bossAI.SetSoundEnabled (isEnabled);
	}
	/// <summary>
	/// Queues the current location's background bundle and reloads the game scene to replay the
	/// level.
	/// </summary>
	public void OnRestartGame ()
	{
		Loader.AddAssetBundleToLoad (AssetBundleNames.BACKGROUND+LevelRegistry.GetSelectedLocation ());
		Loader.SetLoadLevel (LevelNames.game);
	}

	/// <summary>
	/// Clears loaded bundles, unloads unused assets and forces a garbage collection before the menu
	/// loads; on iPad the menu's bundle is queued as well.
	/// </summary>
	public void OnLoadMainMenu ()
	{
		Loader.DestroyAll ();
		Resources.UnloadUnusedAssets ();
		GC.Collect ();
		if(DeviceTypes.GetDeviceType()==DeviceTypesList.Ipad)
		Loader.AddAssetBundleToLoad (AssetBundleNames.MAIN_MENU_IPAD);
		Loader.LoadMainMenu (true);
	}

	/// <summary>
	/// The sound button turns cyan while sound is off and white while it is on.
	/// </summary>
	public void ToggleSoundOnOff ()
	{
		SoundOnOff.ToggleSoundOnOff ();
		if (!SoundOnOff.GetSoundOnOff ()) {
			soundOnOffButtonSprite.color = Color.cyan;
		} else {
			soundOnOffButtonSprite.color = Color.white;
		}		
	}

//-Init---Level-----Background---Catapult--------------------------------------
	public void SetGameElementsPaused (bool isPaused)
	{
		controllers.objectPool.SetPoolsPaused (isPaused);
	}

	/// <summary>
	/// Spreads the level's squirrels to the right of their start. Each one steps 80 to 240 units
	/// further (400 times a random value in [0.2, 0.6)), and its GUI icon sits 30 units past the
	/// previous one. Each squirrel is scaled by fbxScalingFactor and flipped on x half the time.
	/// </summary>
	public void CreateSquirrels ()
	{
		int squirrelLocationDeviation=400;
		controllers.gameView.squirrelsPositions = new Transform[controllers.gameModel.squirrelsTotal];
		controllers.gameView.squirrelsGUI = new tk2dSprite[controllers.gameModel.squirrelsTotal];
		Vector3 currentPos = controllers.gameView.squirrelsStartPosition.position;
		Vector3 currentPosGUI = controllers.gameView.squirrelStartPositionGUI.position;
		for (int i = 0; i < controllers.gameModel.squirrelsTotal; i++) {
			currentPos.x += UnityEngine.Random.value * squirrelLocationDeviation * 0.4f + squirrelLocationDeviation * 0.2f;
			currentPosGUI.x+=30;
			GameObject squirrelGUI = Instantiate (controllers.gamePrefabs.squirrelGUI, currentPosGUI, Quaternion.identity) as GameObject;
			GameObject squirrel=Resources.Load("AndroidAssets/AndroidZombies/SquirrelAndroid") as GameObject;
			GameObject squirrelZombie=Instantiate(squirrel,currentPos,Quaternion.identity) as GameObject;
			tk2dAnimatedSprite squirrelAnimation=squirrelZombie.GetComponentInChildren<tk2dAnimatedSprite>();
			squirrelAnimation.PlayRandom();
			squirrelZombie.transform.localScale*=fbxScalingFactor;
			if( UnityEngine.Random.value<0.5)
			squirrelZombie.transform.localScale=Utils.SetX(squirrelZombie.transform.localScale,
			                                                 squirrelZombie.transform.localScale.x*-1);
			controllers.gameView.squirrelsPositions [i] = squirrelZombie.transform;
			controllers.gameView.squirrelsGUI [i] = squirrelGUI.GetComponent<tk2dSprite> ();
		}
	}
	/// <summary>
	/// Lays out the level's graves left to right, each 150 to 450 units past the previous one;
	/// SpawnZombie picks among these.
	/// </summary>
	public void CreateGraves ()
	{
		int gravesAmount = controllers.gameModel.currentLevel.GetGravesAmount ();
		graves = new Grave[gravesAmount];
		int graveLocationDeviation = 300;
		Vector3 currentPos = controllers.gameView.graveStartPosition.position;
		for (int i = 0; i < gravesAmount; i++) {
			currentPos.x += UnityEngine.Random.value * graveLocationDeviation + graveLocationDeviation * 0.5f;
			GameObject grave = Instantiate (controllers.gamePrefabs.grave, currentPos, Quaternion.identity) as GameObject;
			graves [i] = grave.GetComponent<Grave> ();
		}	
	}

	/// <summary>
	/// Instantiates the location's background and takes its Parallax component for the view; it
	/// returns true in every case.
	/// </summary>
	public bool LoadBackground (int backgroundNumber)
	{
		GameObject background = Resources.Load (AssetBundleNames.OFFLINE_DIR+"LevelBackgrounds/Background" + backgroundNumber)as GameObject;
		controllers.gameView.background = Instantiate (background, controllers.gameView.backgroundStartPosition.position, Quaternion.identity) as GameObject;
		controllers.gameView.parralax = controllers.gameView.background.GetComponent<Parallax> ();

		return true;

	}

	/// <summary>
	/// Starts play only when the selection is complete. With six or more unlocked weapons all six
	/// slots must be filled; with fewer, the player must take every unlocked weapon. Otherwise it
	/// returns and nothing changes.
	/// </summary>
	public void BeginGameAfterSelection ()
	{
		inventoryWeaponsNumber = 0;
		for (int i = 0; i < weaponsAmount; i++) {
			if (weaponsInventory [i] != WeaponTypes.None)
				inventoryWeaponsNumber++;
		}
		if (tableWeaponsNumber >= weaponsAmount && inventoryWeaponsNumber < weaponsAmount) {
						inventoryWeaponsNumber = 0;
						Debug.Log ("first return");
						return;
				}
		if (inventoryWeaponsNumber<tableWeaponsNumber&&tableWeaponsNumber<weaponsAmount)	{
			inventoryWeaponsNumber=0;
			Debug.Log ("second return");
			return;
		}
		bool allSelected = true;
		finalWeaponsAmount=0;
		// finalWeaponsAmount counts every button, null or not, so UpdateReloadTimes walks all six
		// inventory slots.
		for (int i = 0; i < weaponSelectionButtons.Length; i++) {
			finalWeaponsAmount++;
						if (weaponSelectionButtons [i] != null && !weaponSelectionButtons [i].GetIsReady ())
								allSelected = false;
				}


		// Hides the icon spots of empty slots, turns each selection button into a game button, and
		// loads each slot's pool with the prefab found at the weapon's enum value minus one.
		if (allSelected) {
			for (int i = 0; i < weaponsAmount; i++) {
				if (weaponsInventory [i] == WeaponTypes.None)
					weaponIconPositions [i].gameObject.SetActiveRecursively (false);
			}
			for (int i = 0; i < weaponSelectionButtons.Length; i++) {
						if (weaponSelectionButtons [i] != null) {
								weaponSelectionButtons [i].TransformToGameButton ();
								WeaponTypes weapon = weaponsInventory [i];
								int weaponInt = (int)weapon;
								controllers.objectPool.pools [i].SetPrefab (
					controllers.gamePrefabs.weaponPrefabs [weaponInt - 1]);
						}
				}
				// The first level of the first location goes through the bunny tutorial screen,
				// which calls FinalizeGameStart when it is closed; every other level starts at
				// once.
				if (LevelRegistry.GetSelectedLevel () == 0 && LevelRegistry.GetSelectedLocation () == 0)
						BunnyMoveTutorial ();
				else
						FinalizeGameStart ();
				
		}
	}

	/// <summary>
	/// Builds the play field after weapon selection: the ChipNDale helper from the plist, graves,
	/// squirrels and the boss. It also removes the selection plank, selects the first inventory
	/// weapon fully reloaded, and resumes play with the camera at its largest size.
	/// </summary>
	public void FinalizeGameStart ()
	{
		GameObject chipNDalePrefab = Resources.Load ("GameElements/ChipNDale") as GameObject;
		GameObject chipNDale = Instantiate (chipNDalePrefab, chipNDalePlaceholder.position, Quaternion.identity) as GameObject;
		chipNDale.transform.parent = chipNDalePlaceholder.transform;
		controllers.chipNDaleAI = chipNDale.GetComponent<ChipNDaleAI> ();
		controllers.chipNDaleAI.Init (this.controllers);	
		controllers.chipNDaleAI.InitFromPlist (plistHashTable);
		CreateGraves ();
		CreateSquirrels ();
		Destroy (controllers.gameView.weaponsTablePlank.gameObject);
		controllers.catapultController.ShowLoadedAmmo (false);
		
		controllers.gameModel.SetSelectedWeapons ();
		WeaponTypes firstInventoryWeapon = weaponsInventory [0];
		weaponCurrentReloadTime [firstInventoryWeapon] = 
				WeaponsInfo.GetReloadTime (firstInventoryWeapon);
		// Gives the None slot a reload entry, so lookups for empty inventory slots in
		// UpdateReloadTimes find a key.
		weaponCurrentReloadTime [WeaponTypes.None] = 1;
		controllers.catapultController.SelectWeapon (firstInventoryWeapon);
		
		controllers.gameView.SetCameraSizeMax ();
		SpawnBoss (controllers.gameModel.currentLevel.GetBossType ());
		SetGamePaused (false);
		controllers.gameView.DisplayWeaponsSelection (true, true);
		controllers.sepiaToneEffect.enabled=false;
		// The starting camera offset depends on the device: 700 units on iPad and 950 on iPhone.
		if (DeviceTypes.GetDeviceType () == DeviceTypesList.Ipad)
			Camera.mainCamera.transform.Translate (new Vector3 (700, 0, 0));
		else if (DeviceTypes.GetDeviceType () == DeviceTypesList.Iphone)
						Camera.mainCamera.transform.Translate (new Vector3 (950, 0, 0));
		Camera.mainCamera.orthographicSize = controllers.pinchZoom.maxCameraSize;
	}

	/// <summary>
	/// Handles closing the info screen. After the whole game is complete it loads the main menu.
	/// After the tutorial it starts play. Otherwise it shows the level-complete screen and stops
	/// looping sounds.
	/// </summary>
	public void OnInfoContinue ()
	{
		if (completedGame) {
			Loader.LoadMainMenu ();
			return;
		}
		if (tutorial) {
			SetGUI (guiGame);
			FinalizeGameStart ();
			SetGamePaused(false);
			tutorial = false;
			return;
				}
		scoreTextsLevelComplete.enabled = true;
		SetGUI (guiLevelComplete);
		Utils.StopSoondsLoop ();
	}

	public void PlaySoundEffect (string soundEffectName)
	{
		
		soundsEffectSource.loop = false;
		soundsEffectSource.clip = SoundsRegistry.GetSound (soundEffectName);
		soundsEffectSource.Play ();
	}

	/// <summary>
	/// After the boss has died the level completes only when no zombie slot is occupied; when there
	/// is no boss it completes with at most one occupied slot.
	/// </summary>
	public void TrySetLevelComplete (bool boss)
	{
		if (boss == true) {
			if (GetZombiesOnField () < 1)
				SetLevelComplete ();
				return;
		} else {
						if (bossAI == null && GetZombiesOnField () < 2)
								SetLevelComplete ();
						return;
				}

	}

	/// <summary>
	/// Banks the coins collected, pauses, and unlocks the next level. It keeps the best squirrel
	/// count, which is the sum of rescued and remaining squirrels. Then it shows the info for the
	/// next level's weapon and marks it reached, or the story if there is one, or goes on directly
	/// to the level-complete screen.
	/// </summary>
	public void SetLevelComplete ()
	{
		CoinsManager.AddCoins (controllers.gameModel.coinsCollected);
		controllers.gameModel.levelComplete = true;
		musicAudioSource.volume = 0;
		SetGameWeaponSoundsEnabled (false);
		PlaySoundEffect ("Level_completed");
		controllers.gameModel.isGamePaused = true;
		int selectedLocation = LevelRegistry.GetSelectedLocation ();
		int selectedLevel = LevelRegistry.GetSelectedLevel ();
		int squirrelsRescuedStored = LevelRegistry.GetRescuedSquirrels (selectedLocation, selectedLevel);
		int squirrelsRescuedCurrent = controllers.gameModel.squirrelsRescued + controllers.gameModel.squirrelsRemaining;
		if (squirrelsRescuedStored < squirrelsRescuedCurrent)
			LevelRegistry.SetRescuedSquirrels (selectedLocation, selectedLevel, squirrelsRescuedCurrent);
		int secetLevel = LevelRegistry.GetSelectedLevel ();
		int secetLocation = LevelRegistry.GetSelectedLocation ();
		nextLevelWeapon = WeaponsInfo.GetWeaponOnLocation (secetLocation, secetLevel + 1);
		LevelRegistry.UnlockLevel (LevelRegistry.GetSelectedLocation (), secetLevel + 1);
		if (nextLevelWeapon != WeaponTypes.None) {
			Debug.Log ("displaying weapon info for =" + nextLevelWeapon);
			DisplayWeaponInfo (nextLevelWeapon);
			WeaponsInfo.SetWeaponReached (nextLevelWeapon);
				}
		else if(LevelRegistry.GetStory()!=string.Empty && LevelRegistry.GetStory()!=null)
				DisplayStory();
		else
			OnInfoContinue();
	}
	
	public void DestroyCatapult ()
	{
		controllers.catapultController.DestroyCatapult ();
	}
	
	/// <summary>
	/// Completes the level at once with five squirrels counted as rescued.
	/// </summary>
	public void OnSkip ()
	{
		controllers.gameModel.squirrelsRescued = 5;
		SetLevelComplete ();
	}
	
	/// <summary>
	/// Loads the next level of the same location only when it exists, unlocking and selecting it
	/// first; otherwise the call has no effect.
	/// </summary>
	public void OnNextLevel ()
	{
		int locationNumber=LevelRegistry.GetSelectedLocation();
		int nextLevelNumber = LevelRegistry.GetSelectedLevel () + 1;
		Debug.Log ("nextLevelNumber=" + nextLevelNumber);
		if (LevelRegistry.LevelExists (LevelRegistry.GetSelectedLocation (), nextLevelNumber)) {
			Debug.Log ("next level " + nextLevelNumber + " exists");
			LevelRegistry.UnlockLevel (LevelRegistry.GetSelectedLocation (), nextLevelNumber);
			LevelRegistry.SetSelectedLevel (LevelRegistry.GetSelectedLocation (), nextLevelNumber);
			
			Loader.AddAssetBundleToLoad (AssetBundleNames.BACKGROUND+LevelRegistry.GetSelectedLocation ());
			Loader.SetLoadLevel (LevelNames.game);
		}
	}

	public void DisplayCompletionScreen ()
	{
		SetGUI (guiInfo);
		infoTitle.text = "Congratulations!";
		infoImage.SetSpriteIdByName ("CompletedScreen");
		InfoDescription.gameObject.transform.localScale = new Vector3 (0.2f, 0.2f, 0.2f);
		InfoDescription.text = "You've completed this game!" + Environment.NewLine +
			"All of the squirrels are safe!" + Environment.NewLine +
				"This Was a triumph!" + Environment.NewLine +
				"We are very proud of you!" + Environment.NewLine +
				" - Sincerely,The Critters and Dev team";
	}
	public void DisplayNeedBuyLocationScreen()
	{
		SetGUI (guiInfo);
		infoTitle.text = "Congratulations!";
		infoImage.SetSpriteIdByName ("MiniMapBunny");
		InfoDescription.gameObject.transform.localScale = new Vector3 (0.2f, 0.2f, 0.2f);
		InfoDescription.text = "Congratulations! " +Environment.NewLine+ "You've completed all of the levels" 
			+Environment.NewLine+" in this location! You can unlock " 
					+Environment.NewLine+"additional locales in the store.";
	}
	/// <summary>
	/// The title gets a space before each capital letter, so "BurningAxe" becomes " Burning Axe"
	/// with a leading space; the image sprite uses the enum name unchanged.
	/// </summary>
	public void DisplayWeaponInfo (WeaponTypes nextLevelWeapon)
	{
		string infoTitle = nextLevelWeapon.ToString ();
		infoTitle = Regex.Replace (infoTitle, "[A-Z]", " $0");  
		SetGUI (guiInfo);
		this.infoTitle.text = infoTitle;
		infoImage.SetSpriteIdByName (nextLevelWeapon.ToString ());
		InfoDescription.text = WeaponsInfo.GetTutorialText (nextLevelWeapon);
	}

	public void DisplayStory ()
	{
		storyText.text = LevelRegistry.GetStory ();
		Debug.Log ("LevelRegistry.GetStory() =" + LevelRegistry.GetStory ());
		SetGUI (guiStory);
	}
	/// <summary>
	/// Sets the tutorial flag that OnInfoContinue reads, shows the catapult instructions on the
	/// info screen, and keeps play paused.
	/// </summary>
	public void BunnyMoveTutorial ()
	{
		tutorial = true;
		SetGUI (guiInfo);
		infoTitle.text = "Catapult";
		infoImage.SetSpriteIdByName ("BunnyScreen");
		InfoDescription.text = "Drag the bunny"+Utils.GetNewLine()+"to trigger the"+Utils.GetNewLine()+"catapult";
		SetGamePaused (true);
	}
	public void OnCloseInfo ()
	{
	}

	/// <summary>
	/// Shows the banked coins plus the coins collected so far in this level.
	/// </summary>
	public void UpdateCoinsText ()
	{
		coinsText.text = (CoinsManager.GetCoins () + controllers.gameModel.coinsCollected).ToString ();
	}

	public void OnButtonStore ()
	{		
		Loader.SetLoadLevel (LevelNames.store, true);
	}
	
	public void OnNewWeek ()
	{
		
	}
	private void OnTouchEnded (int fingerCount)
	{
		
	}


	//---Plist-------Logic---Random-----------

	public void GenerateLevelInfo (Hashtable plistHashTable)
	{
		Debug.Log ("-----Generating level info!------");
		int locationNumber = LevelRegistry.GetSelectedLocation ();
		int levelNumber = LevelRegistry.GetSelectedLevel ();
		Dictionary<ZombieTypes,int> eventSpawnTimes = new Dictionary<ZombieTypes, int> ();
		List<ZombieTypes> availableZombieTypes = new List<ZombieTypes> ();
		List<ZombieEvent> zombieEvents = new List<ZombieEvent> ();
		Wave[] waves ;
		int gameLengthMin = 3;
		int maxWavesAmount = 3;
		int gameLength = 60 + levelNumber * 10;
		int gravesAmount = 1;
		Hashtable locationsDic=(Hashtable)plistHashTable [PlistCategories.LOCATIONS];
		Hashtable plistLocationHash=(Hashtable)locationsDic["Location"+locationNumber];
		Hashtable zombiesDic=(Hashtable)plistHashTable [ PlistCategories.ZOMBIES];
		Hashtable specificLocationHash=(Hashtable)locationsDic["Location"+locationNumber];
		// Reads stats for every zombie in the plist into zombiePlistInfo; spawning later needs
		// these entries. Add throws if a type is already present.
		foreach(DictionaryEntry kvp in zombiesDic)
		{
			string zombieTypeName=kvp.Key.ToString();
			Hashtable zombieInfoHash=(Hashtable)zombiesDic[zombieTypeName];
			ZombieTypes zombieType=(ZombieTypes)System.Enum.Parse(typeof(ZombieTypes), zombieTypeName);
			int starsAmount=(int)zombieInfoHash["StarsAmount"];


			int damageAmount=(int)zombieInfoHash["Damage"];
			int zombieHeadLifeFull=(int)zombieInfoHash["HeadLifeFull"];
			int zombieBodyLifeFull=(int)zombieInfoHash["BodyLifeFull"];
			int walkSpeed=(int)zombieInfoHash["WalkSpeed"];
			zombiePlistInfo.Add (zombieType, new ZombiePlistInfo(damageAmount,zombieHeadLifeFull,zombieBodyLifeFull,walkSpeed,starsAmount));
		}
		gravesAmount=(int)specificLocationHash["GravesAmount"];
		ArrayList availableZombiesArrayList=(ArrayList)plistLocationHash["AvailableZombieTypes"];
		Debug.Log(	availableZombiesArrayList);

		// Only the types listed for this location can appear, and each contributes its SpawnTime
		// as a spacing between random events.
		for (int i=0;i<availableZombiesArrayList.Count;i++) {
			availableZombieTypes.Add((ZombieTypes)System.Enum.Parse(typeof(ZombieTypes), (string)availableZombiesArrayList[i]));
			Hashtable zombieInfoHash=(Hashtable)zombiesDic[availableZombieTypes[i].ToString()];
			int spawnZombieTime=	(int)zombieInfoHash["SpawnTime"];
			eventSpawnTimes.Add (availableZombieTypes[i], spawnZombieTime);
			Debug.Log(availableZombieTypes[i]);
				}
			int rndZombieTime = 0;
		// Random events stack the chosen types' spawn spacings until the total reaches the level
		// length. With spacings of 10 and 15 in an 80 s level, times might run 10, 25, 35, ... and
		// the last one can lie past 80.
		while(rndZombieTime<gameLength){
			
			// Random.Range(int,int) excludes its upper bound, so Count lets every available
			// zombie type be picked.
			ZombieTypes rndZombieType=availableZombieTypes[UnityEngine.Random.Range(0,availableZombieTypes.Count)];
			rndZombieTime+=eventSpawnTimes[rndZombieType];
			zombieEvents.Add (new ZombieEvent (rndZombieType
				,rndZombieTime));
		}
		Hashtable levelWavesAmounts=(Hashtable)specificLocationHash["LevelWavesAmounts"];
		int wavesNumber = 1;
		int waveLevelLow=2;
		int waveLevelHigh=5;
		int waveLevelHardMode=6;
		// The wave count is the highest i from 2 to 5 whose "Waves" threshold has been reached by
		// the level number; it stays 1 when none has.
		for (int i=waveLevelLow; i<=waveLevelHigh; i++) {
				int waveLevel=(int)levelWavesAmounts["Waves"+i];
			if (waveLevel <= levelNumber && i > wavesNumber)
					wavesNumber = i;
		}
		int maxZombiesKilledBonus = 2 + wavesNumber + locationNumber;
		waves = new Wave[wavesNumber];

		float timeScaling=(float)specificLocationHash["WaveTimeFactor"];
		// Each wave's time is gameLength times (1 - factor), and the factor is squared after each
		// wave. With factor 0.5 and 80 s, wave 0 is at 40 s. The factor then becomes 0.25, giving
		// 60 s for the next.
		int waveTime=(int) ( gameLength-gameLength*timeScaling);
		for (int i = 0; i < waves.Length; i++) {
				waves [i] = new Wave (waveTime);

			timeScaling*=timeScaling;
			waveTime=(int) (gameLength-gameLength*timeScaling);
			Debug.Log("waves "+i+"time  = "+waveTime);
			int waveZombiesAmountLow = 2;
			// A wave adds one fewer event than this count, at least 2. Since Random.Range(1,2)
			// yields 1, the events sit at waveTime - 6 + j, timed from the waveTime computed just
			// above.
			int waveZombiesAmount = Mathf.Max (waveZombiesAmountLow, i+1+locationNumber+levelNumber/3);

			for (int j = 1; j < waveZombiesAmount; j++) {
				ZombieTypes rndZombieType = availableZombieTypes [UnityEngine.Random.Range (0, availableZombieTypes.Count)];
				zombieEvents.Add (new ZombieEvent (rndZombieType
						, waveTime - 6 + j * UnityEngine.Random.Range (1, 2)));
			Debug.Log("wave zombie time = "+waveTime);
			}

		}
		int firstBossLevel=(int)specificLocationHash["FirstBossLevel"];
		int bossLevelSpacing=(int)specificLocationHash["BossLevelSpacing"];
		ArrayList miniBosses=(ArrayList)specificLocationHash["MiniBosses"];
		int miniBossesAmount=0;
		int miniBossSpawned=0;
		int bossLevelCounter=0;
		Debug.Log("First boss level = "+firstBossLevel+", bossLevelSpacing  ="+bossLevelSpacing);
		// One mini-boss from the first boss level on, plus one per bossLevelSpacing levels after
		// it. Example: first level 2, spacing 3, level 8 gives 3 mini-bosses.
		if(firstBossLevel<=LevelRegistry.GetSelectedLevel()){
			miniBossesAmount=1;
			for(int i=firstBossLevel;i<LevelRegistry.GetSelectedLevel();i++)
			{
				bossLevelCounter++;
				if(bossLevelCounter>=bossLevelSpacing)
				{
					miniBossesAmount++;
					bossLevelCounter=0;
				}
			}
		}
		Debug.Log ("miniBossesAmount=" + miniBossesAmount);
		// Uses integer division before the 0.7 factor. At 140 s with 3 mini-bosses, 140/4 = 35
		// becomes 24.5, and the events fall at 24, 49 and 73 s. The count is also capped by the
		// location's mini-boss list.
		float miniBossSpawnTime=gameLength/(miniBossesAmount+1)*0.7f;
		for (int i=0; i<miniBosses.Count; i++) {
			if(miniBossSpawned<miniBossesAmount){
				int miniBossSpawnTimeCurrent=(int)((i+1)*miniBossSpawnTime);
				ZombieTypes miniBossType=(ZombieTypes)System.Enum.Parse(typeof(ZombieTypes), (string)miniBosses[i]);
				zombieEvents.Add (new ZombieEvent(miniBossType,miniBossSpawnTimeCurrent));
				miniBossSpawned++;
			}
		}
		
		
		// Comparing every pair and swapping when the earlier index holds the smaller time sorts
		// the events by ascending time, which UpdateGame needs to take them in order.
		for (int i=0; i<zombieEvents.Count; i++) {
			for (int j=0; j<zombieEvents.Count; j++) {	
				if (zombieEvents [i].GetTime () < zombieEvents [j].GetTime ()) {
					ZombieEvent zombieEventSwap;
					zombieEventSwap = zombieEvents [i];
					zombieEvents [i] = zombieEvents [j];
					zombieEvents [j] = zombieEventSwap;
				}
			}
		}
		LevelInfo levelInfo = new LevelInfo (0
			, gameLength
			, wavesNumber
			, 0
			, gravesAmount
			, zombieEvents.Count
			, ZombieTypes.JohnyRedHood
			, zombieEvents
			, waves);
		controllers.gameModel.SetLevelInfo (levelInfo);
		Init (plistHashTable);
	}

	/// <summary>
	/// Sets the volume of each AudioSource on objects in layer 17 to 1 or 0; it searches every
	/// GameObject in the scene on each call.
	/// </summary>
	public void SetGameWeaponSoundsEnabled (bool isEnabled)
	{
		int gameWeaponSoundsVolume = 1;
		if (!isEnabled)
			gameWeaponSoundsVolume = 0;
		GameObject[] allGameObjects = FindObjectsOfType (typeof(GameObject)) as GameObject[];
		for (int i = 0; i < allGameObjects.Length; i++) {
						if (allGameObjects [i].layer == 17)
								if (allGameObjects [i].GetComponent<AudioSource> ()) {
										allGameObjects [i].GetComponent<AudioSource> ().volume = gameWeaponSoundsVolume;
								}
				}

	}



}
