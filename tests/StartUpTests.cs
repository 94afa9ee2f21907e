/*
 * Tests for the startup path. They cover the logo-to-splash-to-startup timing, what a first run
 * grants, how Loader loads scenes and keeps bundles, the downloader and download-failed scenes,
 * plist loading into the registries, and device-type detection. Each test adds controllers to
 * Host, steps frames, and reads the scene loads back from Host.Loaded. It then checks the
 * registries that the controllers fill.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartUpTests
{
	[Fact]
	public void LogoThenSplashThenStartup()
	{
		Host.Fresh();
		// The returning-from-game flag is set here so the test can show that the logo controller
		// clears it.
		Loader.SetLoadLevel(LevelNames.game, true);
		EngineHost.Step(0f);
		Host.Loaded.Clear();
		// The scene loader is replaced so that loading the splash scene also starts its
		// controller, which lets the chain go on to startup.
		EngineHost.SceneLoader = name => {
			Host.Loaded.Add(name);
			if (name == LevelNames.forestZombiesSplash)
				Host.Add<ForestZombiesSplash>();
		};
		Host.Add<LorriNoController>();
		Host.Run(1.9f);
		Assert.Empty(Host.Loaded);
		// -1 is Unity's SleepTimeout.NeverSleep.
		Assert.Equal(-1, Screen.sleepTimeout);
		Assert.False(Loader.GetIsReturningFromGame());
		Host.Run(0.2f);
		// Nothing loads at 1.9 s, but the splash is loaded by 2.1 s.
		Assert.Equal(new[] { LevelNames.forestZombiesSplash }, Host.Loaded);
		Host.Run(3.2f);
		// The splash then moves on to the startup scene within the next 3.2 s.
		Assert.Equal(new[] { LevelNames.forestZombiesSplash, LevelNames.startup }, Host.Loaded);
	}

	[Fact]
	public void FirstRunGrantsOnceAndLoadsTheMainMenu()
	{
		Host.Fresh();
		Host.Add<StartupController>();
		EngineHost.Step(0.02f);
		Assert.Equal(new[] { LevelNames.mainMenu }, Host.Loaded);
		// A first run gives catapult 0 as bought and selected, marks Axe and Bomb as reached, and
		// opens only location 0.
		Assert.True(CatapultsRegistry.GetCatapultPurchased(0));
		Assert.True(CatapultsRegistry.IsCatapultSelected(0));
		Assert.True(WeaponsInfo.GetWeaponReached(WeaponTypes.Axe));
		Assert.True(WeaponsInfo.GetWeaponReached(WeaponTypes.Bomb));
		Assert.False(LevelRegistry.GetLocationLocked(0));
		Assert.True(LevelRegistry.GetLocationLocked(1));

		// Changes made before a second run survive it, so the first-run grants are not applied
		// again.
		CatapultsRegistry.SetCatapultSelected(2);
		LevelRegistry.UnlockLocation(1);
		Host.Add<StartupController>();
		EngineHost.Step(0.02f);
		Assert.True(CatapultsRegistry.IsCatapultSelected(2));
		Assert.False(LevelRegistry.GetLocationLocked(1));
		// The second run still loads the main menu, giving two loads in total.
		Assert.Equal(2, Host.Loaded.Count);
	}

	[Fact]
	public void LoaderLoadsScenesAndKeepsBundles()
	{
		Host.Fresh();
		Loader.SetLoadLevel(LevelNames.store, true);
		EngineHost.Step(0.02f);
		// Loading the store with the flag set marks the player as returning from the game.
		Assert.True(Loader.GetIsReturningFromGame());
		Loader.LoadMainMenu();
		EngineHost.Step(0.02f);
		// LoadMainMenu keeps the flag. Only SetReturningFromGameFalse clears it.
		Assert.True(Loader.GetIsReturningFromGame());
		Loader.SetReturningFromGameFalse();
		Assert.False(Loader.GetIsReturningFromGame());
		Assert.Equal(new[] { LevelNames.store, LevelNames.mainMenu }, Host.Loaded);

		AssetBundle bundle = new AssetBundle();
		Loader.AddAssetBundleToList(AssetBundleNames.BACKGROUND + 0, bundle);
		Assert.Same(bundle, Loader.GetAssetBundle(AssetBundleNames.BACKGROUND + 0));
		Loader.UnloadBundles();
		Assert.Null(Loader.GetAssetBundle(AssetBundleNames.BACKGROUND + 0));
		// Unity's == treats an unloaded bundle as null, so UnloadBundles both unloads the bundle
		// and drops it from the list.
		Assert.True(bundle == null);
	}

	[Fact]
	public void LoaderScenesAndTheDownloadFailedButton()
	{
		Host.Fresh();
		Host.Add<AssetsDownloader>();
		EngineHost.Step(0.02f);
		Assert.Equal(new[] { LevelNames.mainMenu }, Host.Loaded);

		GameObject menu = new GameObject("Menu");
		EngineHost.MakePrefab(menu);
		// The offline prefab path is the offline folder, then the bundle name, a slash, and the
		// name again.
		EngineHost.Assets[AssetBundleNames.OFFLINE_DIR + AssetBundleNames.MAIN_MENU + "/" + AssetBundleNames.MAIN_MENU] = menu;
		// Start is called directly, and the menu is instantiated before it returns.
		Host.Add<MainMenuLoader>().Start();
		Assert.NotNull(GameObject.Find("Menu(Clone)"));

		Host.Add<DownloadFailedController>().OnButtonOk();
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void LocalPlistFillsTheRegistries()
	{
		Host.Fresh();
		Host.Add<PlistLoader>();
		EngineHost.Step(0.02f);
		// The local plist is written to persistentDataPath as FZ.plist, and its values fill every
		// registry checked below.
		Assert.True(File.Exists(Application.persistentDataPath + "/FZ.plist"));
		Assert.Equal(1800, StoreRegistry.GetWeaponCoins(WeaponTypes.BurningRock));
		Assert.Equal(3500, StoreRegistry.GetLocationCost(4));
		Assert.Equal(4, WeaponsInfo.GetDamage(WeaponTypes.TNT));
		Assert.Equal(100, WeaponsInfo.GetExplosionRange(WeaponTypes.Bomb));
		Assert.Equal(5, WeaponsInfo.GetExplosionDamage(WeaponTypes.DynamitePack));
		Assert.Equal(3570, CatapultsRegistry.GetCatapultSpec(2).GetPrice());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void WithTheLocalFlagOffThePlistIsDownloadedFirst()
	{
		Host.Fresh();
		// Once a plist was saved, the download is skipped and the saved copy is read.
		Host.Add<PlistLoader>();
		EngineHost.Step(0.02f);
		// A saved FZ.plist now exists, so turning the local flag off still reads that copy rather
		// than downloading.
		PlistLoader.SetIsLocalPlist(false);
		Host.Add<PlistLoader>();
		EngineHost.Step(0.02f);
		Assert.Empty(EngineHost.Errors);
		Assert.Equal(2, WeaponsInfo.GetDamage(WeaponTypes.BurningAxe));

		// A forced download fails here (no network): the saved copy is kept and read again.
		string path = Application.persistentDataPath + "/FZ.plist", saved = File.ReadAllText(path);
		TextWriter console = System.Console.Out;
		StringWriter log = new StringWriter();
		System.Console.SetOut(log);
		Host.Add<PlistLoader>().forceDownload = true;
		// The request runs in real time while frames are stepped.
		for (int i = 0; i < 1000 && !log.ToString().Contains("Updating game info!") && EngineHost.Errors.Count == 0; i++) {
			EngineHost.Step(0.02f);
			System.Threading.Thread.Sleep(10);
		}
		System.Console.SetOut(console);
		// The failed download leaves the saved file unchanged, byte for byte.
		Assert.Equal(saved, File.ReadAllText(path));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void DeviceTypeFollowsThePlayerAndScreen()
	{
		Host.Fresh(RuntimePlatform.IPhonePlayer);
		// On the iPhone player, a width of 960 gives Iphone and 2048 gives Ipad.
		Screen.width = 960;
		DeviceTypes.DetermineDeviceType();
		Assert.Equal(DeviceTypesList.Iphone, DeviceTypes.GetDeviceType());
		Screen.width = 2048;
		DeviceTypes.DetermineDeviceType();
		Assert.Equal(DeviceTypesList.Ipad, DeviceTypes.GetDeviceType());

		Application.platform = RuntimePlatform.WindowsPlayer;
		// The desktop path needs a main camera.
		new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
		Screen.width = 1920;
		Screen.height = 1080;
		DeviceTypes.DetermineDeviceType();
		// 1920×1080 gives Iphone, while 1024×768 gives Ipad.
		Assert.Equal(DeviceTypesList.Iphone, DeviceTypes.GetDeviceType());
		Screen.width = 1024;
		Screen.height = 768;
		DeviceTypes.DetermineDeviceType();
		Assert.Equal(DeviceTypesList.Ipad, DeviceTypes.GetDeviceType());

		Application.platform = RuntimePlatform.Android;
		// The last detection gave Ipad, but GetDeviceType answers Iphone on Android, so the
		// platform is checked on each read.
		Assert.Equal(DeviceTypesList.Iphone, DeviceTypes.GetDeviceType());

		DeviceTypes.SetDeviceDeveloperVersion(true);
		Assert.True(DeviceTypes.GetDeviceDeveloperVersion());
		DeviceTypes.SetDeviceDeveloperVersion(false);
		Assert.False(DeviceTypes.GetDeviceDeveloperVersion());
		Application.platform = RuntimePlatform.OSXEditor;
		// In the editor the developer flag reads true even after it was set to false.
		Assert.True(DeviceTypes.GetDeviceDeveloperVersion());
	}
}
