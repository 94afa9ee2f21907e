/*
 * Tests for the scenes around the main game: the level-start ad popup counter, comic paging, the
 * zombie book, asset bundle downloads and caching, device-specific sprite atlases, high-res
 * sprites, and the credits text and spinning cube. Each test calls Host.Fresh, builds the
 * GameObjects and prefabs it needs, and registers assets in EngineHost.Assets under the resource
 * paths the component loads. It then advances time with EngineHost.Step or Host.Run and checks the
 * outcome, nearly always including an empty EngineHost.Errors. Downloads finish on real background
 * threads, so RunUntil polls frames with short sleeps while AssetServer answers requests as the
 * default HTTP proxy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class OtherScenesTests
{
	[Fact]
	public void TheAdPopupShowsEveryThirdLevel()
	{
		// Start from Host.Fresh so the stored level counter checked at the end begins with no
		// earlier counts.
		Host.Fresh();
		GameController game = Host.Add<GameController>();
		List<int> shown = new List<int>();
		// The popup is detected only through console output, so stdout goes to a StringWriter; the
		// finally block restores it even when an assertion throws.
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try {
			// GameController.Init makes this call at each level's start (the game scene is the game tests' part).
			for (int level = 1; level <= 6; level++) {
				// SendMessage calls the method by name, so it reaches it even though it is not
				// public.
				game.SendMessage("AttemptBeldeVik");
				if (log.ToString().Contains("Showing Revmob popup!"))
					shown.Add(level);
				// Clear the log after each level so every check sees only that level's output.
				log.GetStringBuilder().Clear();
			}
			// Back from the store the level is not counted.
			StoreRegistry.SetReturningFromStore(true);
			// Once the returning-from-store flag is set, the call writes nothing at all.
			game.SendMessage("AttemptBeldeVik");
			Assert.Equal("", log.ToString());
		} finally {
			Console.SetOut(console);
		}
		// Popups at levels 2 and 5 give a gap of three calls between popups.
		Assert.Equal(new[] { 2, 5 }, shown);
		// The stored counter is 1 after the six counted calls. The store-return call left it
		// unchanged.
		Assert.Equal(1, PlayerPrefs.GetInt(BRAVERIABinding.BRAVERIA_LEVEL_COUNTER));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ComixPagesThroughAndGoesBackToTheMenu()
	{
		Host.Fresh();
		// The camera starts at z = -10, and the paging check later confirms ComixController moves
		// it only in x and y.
		Camera camera = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
		camera.transform.position = new Vector3(0, 0, -10);
		GameObject book = new GameObject("ComixIphone");
		ComixPages pages = book.AddComponent<ComixPages>();
		pages.pages = new Transform[5];
		for (int i = 0; i < 5; i++) {
			GameObject page = new GameObject("Page" + i);
			page.transform.parent = book.transform;
			// Pages are spread out as (1000·i, 100·i) so each page has its own camera target. Page
			// 2 sits at local (2000, 200).
			page.transform.localPosition = new Vector3(1000 * i, 100 * i, 0);
			page.AddComponent<tk2dSprite>();
			// Pages 0–3 carry a page button whose message is the page index. The last page's
			// button sends LoadMainMenu instead.
			if (i < 4) {
				tk2dButtonComix button = page.AddComponent<tk2dButtonComix>();
				button.messageName = "SetComixPage";
				button.message = i;
			} else
				page.AddComponent<tk2dButtonSingleTexNoScale>().messageName = "LoadMainMenu";
			pages.pages[i] = page.transform;
		}
		// The book becomes a prefab at "Comix/ComixIphone", and the controller instantiates it
		// from there.
		EngineHost.MakePrefab(book);
		EngineHost.Assets["Comix/ComixIphone"] = book;
		// The placeholder marks where the book goes. After Start it is destroyed, and the clone
		// takes its position (0, -50, 0).
		GameObject placeholder = new GameObject("Comix");
		placeholder.transform.position = new Vector3(0, -50, 0);
		ComixController comix = Host.Add<ComixController>();
		comix.comix = placeholder;

		EngineHost.Step(0.1f);
		// Uses Unity's overloaded ==, which is true for a destroyed object. Assert.Null would fail
		// because the C# reference itself is not null.
		Assert.True(placeholder == null);
		Assert.Equal("ComixIphone(Clone)", comix.comix.name);
		Assert.Equal(new Vector3(0, -50, 0), comix.comix.transform.position);
		tk2dButtonComix third = comix.comixPages.pages[2].GetComponent<tk2dButtonComix>();
		// The clone's buttons are retargeted at the controller, so pressing one is sent to
		// ComixController.
		Assert.Same(comix.gameObject, third.targetObject);

		// A click within 0.3 s of the last accepted one is ignored.
		third.targetObject.SendMessage(third.messageName, third.message);
		// Only 0.1 s has passed since Start, so even this first click is refused and the page
		// stays at 0.
		Assert.Equal(0, comix.currentComixPage);
		Host.Run(0.3f);
		// After another 0.3 s the same click is accepted.
		third.targetObject.SendMessage(third.messageName, third.message);
		Assert.Equal(2, comix.currentComixPage);
		tk2dButtonComix fourth = comix.comixPages.pages[3].GetComponent<tk2dButtonComix>();
		fourth.targetObject.SendMessage(fourth.messageName, fourth.message);
		// This click comes right after the accepted one, so it is ignored.
		Assert.Equal(2, comix.currentComixPage);
		Host.Run(4f);
		// Page 2's world position is the clone at y = -50 plus the local (2000, 200), which gives
		// (2000, 150). After 4 s the camera must be near that point, within a margin for an
		// unfinished move.
		Assert.InRange(camera.transform.position.x, 1900f, 2000f);
		Assert.InRange(camera.transform.position.y, 140f, 150f);
		Assert.Equal(-10f, camera.transform.position.z);

		tk2dButtonSingleTexNoScale back = comix.comixPages.pages[4].GetComponent<tk2dButtonSingleTexNoScale>();
		back.targetObject.SendMessage(back.messageName);
		// The menu load is seen only after a frame is stepped.
		EngineHost.Step(0.1f);
		Assert.Equal(new[] { LevelNames.mainMenu }, Host.Loaded);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ZomBookIsLoadedAndEveryZombieIsDescribed()
	{
		Host.Fresh();
		GameObject book = new GameObject("ZomBook");
		// The book prefab needs a child so the loader's instance has content. It is registered at
		// "ZomBook/ZomBook".
		new GameObject("Page").transform.parent = book.transform;
		EngineHost.MakePrefab(book);
		EngineHost.Assets["ZomBook/ZomBook"] = book;
		Host.Add<ZomBookLoader>();
		EngineHost.Step(0.02f);
		Assert.NotNull(GameObject.Find("ZomBook(Clone)"));
		Assert.Empty(EngineHost.Errors);

		// Loops over every ZombieTypes value, so a newly added zombie without a description, a
		// prefab name, or stars in 0..5 fails here.
		foreach (ZombieTypes zombie in Enum.GetValues(typeof(ZombieTypes))) {
			Assert.NotEmpty(ZombieRegistry.GetZombieDescription(zombie));
			Assert.InRange(ZombieRegistry.GetZombieStars(zombie), 0, 5);
			Assert.NotEmpty(ZombieRegistry.GetZombiePrefabName(zombie));
		}
		Assert.Equal(5, ZombieRegistry.GetZombieStars(ZombieTypes.JohnyRedHood));
		Assert.Equal("Redhood", ZombieRegistry.GetZombiePrefabName(ZombieTypes.JohnyRedHood));
		Assert.StartsWith("Witch", ZombieRegistry.GetZombieDescription(ZombieTypes.Wilma));
	}

	[Fact]
	public void AssetLoaderHandsTheDownloadedBundleToItsTarget()
	{
		Host.Fresh();
		// Loader keeps bundles between scenes, so its list is emptied before and after. Otherwise
		// a bundle held by another test would trigger the already-exists path.
		Loader.UnloadBundles();
		AssetReceiver target = Host.Add<AssetReceiver>();
		AssetLoader loader = Host.Add<AssetLoader>();
		// Every HTTP request made while the server lives receives the bytes 1, 2, 3.
		using (AssetServer server = new AssetServer(new byte[] { 1, 2, 3 })) {
			loader.DownloadAsset(AssetBundleNames.BACKGROUND + 0, target.gameObject);
			// The download completes on another thread, so frames are stepped until the target has
			// received something.
			RunUntil(() => target.received.Count > 0);
			// Assert.Single proves exactly one request was made. A proxied request carries the
			// full URL, so only its ending is compared.
			Assert.EndsWith("/Background0.assetbundle", Assert.Single(server.Requested));
		}
		AssetAndName got = Assert.Single(target.received) as AssetAndName;
		Assert.Equal(AssetBundleNames.BACKGROUND + 0, got.name);
		Assert.NotNull(got.assetBundle);
		// The same bundle object is handed to the target, kept by the loader, and stored in
		// Loader's list.
		Assert.Same(got.assetBundle, loader.RetrieveAsset());
		Assert.Same(got.assetBundle, Loader.GetAssetBundle(AssetBundleNames.BACKGROUND + 0));

		// Once the bundle is held, a later download of it only tells the target.
		Host.Add<AssetLoader>().DownloadAsset(AssetBundleNames.BACKGROUND + 0, target.gameObject);
		Assert.Equal("OnAssetAlreadyExists", target.received[1]);
		// Nothing was loaded, so the download-failed scene was not reached either.
		Assert.Empty(Host.Loaded);
		Assert.Empty(EngineHost.Errors);
		Loader.UnloadBundles();
	}

	[Fact]
	public void AFailedBundleDownloadLoadsTheDownloadFailedScene()
	{
		Host.Fresh();
		Loader.UnloadBundles();
		AssetReceiver target = Host.Add<AssetReceiver>();
		// No AssetServer is running, so the request fails. The loader then loads downloadFailed
		// and never messages the target.
		Host.Add<AssetLoader>().DownloadAsset(AssetBundleNames.MAIN_MENU, target.gameObject);
		RunUntil(() => Host.Loaded.Count > 0);
		Assert.Equal(new[] { LevelNames.downloadFailed }, Host.Loaded);
		Assert.Empty(target.received);
	}

	[Fact]
	public void TheBundleDownloaderTestKeepsTheDownloadAndReadsItBack()
	{
		Host.Fresh();
		GameObject asset = new GameObject("TestAsset");
		EngineHost.MakePrefab(asset);
		EngineHost.Assets["TestAsset"] = asset;
		Transform spot = new GameObject("Spot").transform;
		spot.position = new Vector3(3, 4, 5);
		AssetBundleDownloaderTest downloader = Host.Add<AssetBundleDownloaderTest>();
		// The spawned asset is placed at this transform, (3, 4, 5).
		downloader.objectPosition = spot;
		using (new AssetServer(new byte[] { 7, 8 }))
			RunUntil(() => GameObject.Find("TestAsset(Clone)") != null);
		Assert.Equal(new Vector3(3, 4, 5), GameObject.Find("TestAsset(Clone)").transform.position);
		string cached = Application.persistentDataPath + "/TestAsset.assetbundle";
		// The downloaded bytes are kept unchanged under persistentDataPath.
		Assert.Equal(new byte[] { 7, 8 }, File.ReadAllBytes(cached));

		// The next start reads the kept file; without a network it still finds the asset.
		UnityEngine.Object.Destroy(GameObject.Find("TestAsset(Clone)"));
		Host.Add<AssetBundleDownloaderTest>().objectPosition = spot;
		// This step runs the new component's Start before the polling begins.
		EngineHost.Step(0.02f);
		RunUntil(() => GameObject.Find("TestAsset(Clone)") != null);
		// RunUntil gives up silently after its frame limit, so this assertion is what reports a
		// timeout.
		Assert.NotNull(GameObject.Find("TestAsset(Clone)"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void SpriteSwitchersLoadTheDeviceAtlas()
	{
		Host.Fresh();
		// Both atlases hold "rock", at index 1 in the Flash one and index 3 in the Android one.
		// The switched sprite's id is therefore found by name, not copied from its old id of 2.
		Atlas("AssetBundlesExport/PropsFlash_Data/data", "x", "rock");
		Atlas("Atlasses/PropsAndroid_Data/data", "y", "z", "w", "rock");
		DeviceTypes.SetDeviceType(DeviceTypesList.Ipad);
		tk2dSprite ipad = Sprite("rock"), iphone = Sprite("rock");
		// From the collection name "Props" and the Flash export name, the iPad switcher loads
		// "AssetBundlesExport/PropsFlash_Data/data". The iPhone switcher loads
		// "Atlasses/PropsAndroid_Data/data".
		Switchers(ipad, iphone);
		EngineHost.Step(0.02f);
		Assert.Equal("AssetBundlesExport/PropsFlash_Data/data", ipad.Collection.name);
		Assert.Equal(1, ipad.spriteId);
		// On iPad the iPhone switcher does nothing, and its sprite keeps the "scene" atlas.
		Assert.Equal("scene", iphone.Collection.name);

		DeviceTypes.SetDeviceType(DeviceTypesList.Iphone);
		// New sprites are made because the first pair has already been switched.
		ipad = Sprite("rock");
		iphone = Sprite("rock");
		Switchers(ipad, iphone);
		StoreIphoneConfig store = Host.Add<StoreIphoneConfig>();
		// Every transform StoreIphoneConfig uses is set so its Start finds no null. Four fields
		// share the object "B", so the label's asserted position is the last one written to it.
		store.weaponsButton = store.catapultsButton = store.coinsButton = store.labelTotalCoins = new GameObject("B").transform;
		store.leftBorder = store.RightBorder = store.locationsButton = new GameObject("C").transform;
		store.closeButton = Sprite("close");
		EngineHost.Step(0.02f);
		Assert.Equal("scene", ipad.Collection.name);
		Assert.Equal("Atlasses/PropsAndroid_Data/data", iphone.Collection.name);
		Assert.Equal(3, iphone.spriteId);
		Assert.Equal(new Vector3(-0.4510345f, -86.52557f, 64.56093f), store.closeButton.transform.localPosition);
		Assert.Equal(new Vector3(232.7336f, -2.416252f, 150.9441f), store.labelTotalCoins.localPosition);
		Assert.Empty(EngineHost.Errors);
	}

	static void Switchers(tk2dSprite ipad, tk2dSprite iphone)
	{
		Tk2dSetSpriteIpad forIpad = ipad.gameObject.AddComponent<Tk2dSetSpriteIpad>();
		forIpad.atlasCollectionName = "Props";
		forIpad.assetsExportPathFlash = "PropsFlash";
		iphone.gameObject.AddComponent<Tk2dSetSpriteIphone>().atlasCollectionName = "Props";
	}

	[Fact]
	public void HighResSpritesOnlyOnANewDevice()
	{
		Host.Fresh();
		Atlas("Atlasses/Hero/Hero_Data/data", "run", "idle");
		tk2dSpriteAnimation library = new GameObject("HeroHD").AddComponent<tk2dSpriteAnimation>();
		EngineHost.MakePrefab(library.gameObject);
		EngineHost.Assets["Animations/HeroHD"] = library;
		// With the platform Host.Fresh leaves in place, this device counts as old, and neither
		// high-res component changes anything.
		DeviceTypes.DetermineDeviceNewOld();
		tk2dSprite sprite = Sprite("idle");
		sprite.gameObject.AddComponent<Tk2dHighResSprite>().highResAtlasCollectionName = "Hero";
		tk2dAnimatedSprite animated = new GameObject("Animated").AddComponent<tk2dAnimatedSprite>();
		animated.gameObject.AddComponent<Tk2dHighResAnimatedSprite>().highResAnimationName = "HeroHD";
		EngineHost.Step(0.02f);
		Assert.Equal("scene", sprite.Collection.name);
		Assert.Null(animated.anim);

		// The editor counts as a new device.
		Application.platform = RuntimePlatform.OSXEditor;
		sprite.gameObject.AddComponent<Tk2dHighResSprite>().highResAtlasCollectionName = "Hero";
		animated.gameObject.AddComponent<Tk2dHighResAnimatedSprite>().highResAnimationName = "HeroHD";
		EngineHost.Step(0.02f);
		Assert.Equal("Atlasses/Hero/Hero_Data/data", sprite.Collection.name);
		// "idle" is at index 1 in the Hero atlas, so the id moves from 2 to 1.
		Assert.Equal(1, sprite.spriteId);
		Assert.Same(library, animated.anim);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void CreditsLineAndSpinningCube()
	{
		Host.Fresh();
		GameObject credits = new GameObject("Credits");
		credits.AddComponent<AudioSource>().loop = true;
		Prime31Cr cr = credits.AddComponent<Prime31Cr>();
		cr.crText = new GameObject("CrText").AddComponent<TextMesh>();
		// Three OnPrime31Cr1 messages, then three OnPrime31Cr2 messages, reveal the line. After
		// only two of the second kind the text is still empty.
		for (int i = 0; i < 3; i++)
			credits.SendMessage("OnPrime31Cr1");
		for (int i = 0; i < 2; i++)
			credits.SendMessage("OnPrime31Cr2");
		Assert.Equal("", cr.crText.text);
		credits.SendMessage("OnPrime31Cr2");
		Assert.Equal("Game coded by Alex Doe Aka CoderX", cr.crText.text);
		// Showing the line also switches off the looping of the credits audio.
		Assert.False(credits.audio.loop);

		CubeRotator cube = Host.Add<CubeRotator>();
		// One second in 0.25 s steps turns the cube 15° about z.
		Host.Run(1f, 0.25f);
		Assert.Equal(15f, cube.transform.eulerAngles.z, 3);
		cube.SendMessage("togglePauseRotation");
		Host.Run(1f, 0.25f);
		// While paused, a further second adds nothing.
		Assert.Equal(15f, cube.transform.eulerAngles.z, 3);
		cube.SendMessage("togglePauseRotation");
		Host.Run(1f, 0.25f);
		// Toggling again resumes from 15° to 30°.
		Assert.Equal(30f, cube.transform.eulerAngles.z, 3);
		Assert.Empty(EngineHost.Errors);
	}

	/// <summary>A sprite showing the named sprite of a scene atlas named "scene".</summary>
	static tk2dSprite Sprite(string spriteName)
	{
		tk2dSprite sprite = new GameObject("Sprite").AddComponent<tk2dSprite>();
		// The original atlas is named "scene" so an assertion can tell whether a switcher replaced
		// it. The wanted sprite sits at index 2.
		sprite.Collection = new GameObject("scene").AddComponent<tk2dSpriteCollectionData>();
		sprite.Collection.spriteNames = new[] { "a", "b", spriteName };
		sprite.spriteId = 2;
		return sprite;
	}

	/// <summary>An atlas prefab under Resources, named after its path.</summary>
	static void Atlas(string path, params string[] spriteNames)
	{
		// The object is named after its path, so Collection.name equals the path that the
		// assertions compare.
		tk2dSpriteCollectionData atlas = new GameObject(path).AddComponent<tk2dSpriteCollectionData>();
		atlas.spriteNames = spriteNames;
		EngineHost.MakePrefab(atlas.gameObject);
		EngineHost.Assets[path] = atlas;
	}

	/// <summary>Steps frames in real time until the condition holds (downloads run in the background).</summary>
	static void RunUntil(Func<bool> done)
	{
		// At most 1500 frames with a 10 ms sleep each, so at least 15 s of real time. On timeout
		// it returns without failing, and the caller's own assertions report the problem.
		for (int i = 0; i < 1500 && !done(); i++) {
			EngineHost.Step(0.02f);
			System.Threading.Thread.Sleep(10);
		}
	}
}

/// <summary>The object a download is for: keeps the messages it is sent.</summary>
public class AssetReceiver : MonoBehaviour
{
	/// <summary>
	/// Holds arrivals in order: an AssetAndName from GetAsset, or the string
	/// "OnAssetAlreadyExists".
	/// </summary>
	public List<object> received = new List<object>();

	void GetAsset(AssetAndName assetAndName) { received.Add(assetAndName); }

	void OnAssetAlreadyExists() { received.Add("OnAssetAlreadyExists"); }
}

/// <summary>
/// Plays the asset server on this machine: while it lives the engine's downloads go to it as their
/// proxy, and each gets the body.
/// </summary>
sealed class AssetServer : IDisposable
{
	/// <summary>
	/// Port 0 lets the OS choose a free port, which is read back from LocalEndpoint.
	/// </summary>
	readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
	/// <summary>
	/// The proxy in place before this server is kept so Dispose can put it back.
	/// </summary>
	readonly IWebProxy before = HttpClient.DefaultProxy;
	public readonly List<string> Requested = new List<string>();

	public AssetServer(byte[] body)
	{
		listener.Start();
		// Every HttpClient request that uses the default proxy is now sent to this listener.
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
		Task.Run(() => Serve(body));
	}

	void Serve(byte[] body)
	{
		try {
			// Serves one request per connection until the listener is stopped.
			while (true)
				using (TcpClient client = listener.AcceptTcpClient())
				using (NetworkStream stream = client.GetStream()) {
					StreamReader reader = new StreamReader(stream, Encoding.ASCII);
					string request = reader.ReadLine();
					// Requested is filled on the server thread, so additions are locked.
					lock (Requested)
						Requested.Add(request.Split(' ')[1]);
					// Skips the headers up to the blank line. A request body is never read.
					while (!string.IsNullOrEmpty(reader.ReadLine())) {
					}
					// Content-Length and Connection: close tell the client where the body ends.
					stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n"));
					stream.Write(body);
				}
		} catch (Exception) {
			// The listener was stopped.
		}
	}

	public void Dispose()
	{
		// The proxy is restored before the listener stops, so later requests do not go to a closed
		// port.
		HttpClient.DefaultProxy = before;
		listener.Stop();
	}
}
