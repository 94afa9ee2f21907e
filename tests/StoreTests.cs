/*
 * StoreScene assembles the store scene in memory. It runs PlistLoader for prices, creates one
 * sprite collection holding every sprite name the cards use, builds the four card prefabs and the
 * MenuMusic prefab, and wires StoreController's fields. StoreTests opens that scene with a coin
 * balance and steps one frame so Start builds the cards. It then presses card buttons by sending
 * their messages and checks the registries, the coin count and the labels. Dispose disables the
 * store because the billing events are static, and it resets network reachability.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The store scene as StoreController.Start needs it: the controller with its labels, page buttons
/// and pages, the four card prefabs and the MenuMusic prefab.
/// </summary>
static class StoreScene
{
	static T Child<T>(GameObject parent, string name) where T : Component
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent.transform;
		return g.AddComponent<T>();
	}

	static Transform Position(GUIManager page, string name)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = page.transform;
		return g.transform;
	}

	static Renderer[] Stars(GameObject card)
	{
		// Each card gets five star renderers.
		Renderer[] stars = new Renderer[5];
		for (int i = 0; i < stars.Length; i++)
			stars[i] = Child<Renderer>(card, "Star" + i);
		return stars;
	}

	static tk2dSprite Sprite(GameObject card, string name, tk2dSpriteCollectionData sprites)
	{
		tk2dSprite sprite = Child<tk2dSprite>(card, name);
		sprite.Collection = sprites;
		return sprite;
	}

	static tk2dSprite StatusIcon(GameObject card, tk2dSpriteCollectionData sprites)
	{
		tk2dSprite icon = Sprite(card, "StatusIcon", sprites);
		// Status icons get a Renderer because the tests read statusIcon.renderer.enabled.
		icon.gameObject.AddComponent<Renderer>();
		return icon;
	}

	static B Button<B>(GameObject card, string message, tk2dSpriteCollectionData sprites) where B : MonoBehaviour
	{
		tk2dSprite sprite = Sprite(card, "ButtonBuy", sprites);
		B button = sprite.gameObject.AddComponent<B>();
		// B must derive from tk2dButtonSelectInt or tk2dButtonSingleTex. For any other type the
		// as-cast gives null and setting messageName throws.
		if (button is tk2dButtonSelectInt intButton)
			intButton.messageName = message;
		else
			(button as tk2dButtonSingleTex).messageName = message;
		return button;
	}

	static GameObject Prefab(GameObject g)
	{
		EngineHost.MakePrefab(g);
		return g;
	}

	/// <summary>A fresh data folder with the game data loaded, and the store object before its Start.</summary>
	public static StoreController Build(bool fromGame)
	{
		Host.Fresh();
		// Reached as the game (true) or the main menu (false) loads it.
		Loader.SetLoadLevel(LevelNames.store, fromGame);
		Host.Add<PlistLoader>();
		EngineHost.Step(0.02f);
		Host.Loaded.Clear();

		// The card status sprites, one icon per weapon from Axe to BurningAccordeon, Location1–5
		// and Catapult0–2. Set sprites look these up by name.
		List<string> names = new List<string> { "Reached", "Bought", "ButtonActivate", "ButtonBuy" };
		for (WeaponTypes w = WeaponTypes.Axe; w <= WeaponTypes.BurningAccordeon; w++)
			names.Add("Icon" + w);
		for (int i = 0; i < 5; i++)
			names.Add("Location" + (i + 1));
		for (int i = 0; i < 3; i++)
			names.Add("Catapult" + i);
		tk2dSpriteCollectionData sprites = Host.Add<tk2dSpriteCollectionData>();
		sprites.spriteNames = names.ToArray();

		GameObject music = new GameObject("MenuMusic");
		music.AddComponent<DontDestroy>();
		EngineHost.Assets["MenuMusic/MenuMusic"] = Prefab(music);

		WeaponsCard weapon = new GameObject("WeaponsCard").AddComponent<WeaponsCard>();
		weapon.stars = Stars(weapon.gameObject);
		weapon.weaponIcon = Sprite(weapon.gameObject, "Icon", sprites);
		weapon.buttonBuy = Button<tk2dButtonSelectWeapon>(weapon.gameObject, "OnBuyWeapon", sprites);
		weapon.buttonBuySprite = weapon.buttonBuy.GetComponent<tk2dSprite>();
		weapon.statusIcon = StatusIcon(weapon.gameObject, sprites);
		weapon.labelname = Child<TextMesh>(weapon.gameObject, "Name");
		weapon.labelCoins = Child<TextMesh>(weapon.gameObject, "Coins");

		CoinsCard coins = new GameObject("CoinsCard").AddComponent<CoinsCard>();
		coins.buttonBuy = Button<tk2dButtonSelectInt>(coins.gameObject, "OnBuyCoins", sprites);
		coins.labelname = Child<TextMesh>(coins.gameObject, "Name");
		coins.labelCoins = Child<TextMesh>(coins.gameObject, "Coins");

		CatapultCard catapult = new GameObject("CatapultCard").AddComponent<CatapultCard>();
		catapult.stars = Stars(catapult.gameObject);
		catapult.catapultIcon = Sprite(catapult.gameObject, "Icon", sprites);
		catapult.buttonBuy = Button<tk2dButtonSelectInt>(catapult.gameObject, "OnBuyCatapult", sprites);
		catapult.buttonBuySprite = catapult.buttonBuy.GetComponent<tk2dSprite>();
		catapult.statusIcon = StatusIcon(catapult.gameObject, sprites);
		catapult.labelname = Child<TextMesh>(catapult.gameObject, "Name");
		catapult.labelCoins = Child<TextMesh>(catapult.gameObject, "Coins");

		LocationsCards location = new GameObject("LocationsCard").AddComponent<LocationsCards>();
		location.levelImage = Sprite(location.gameObject, "Image", sprites);
		location.buttonBuy = Button<tk2dButtonSelectInt>(location.gameObject, "OnBuyLocation", sprites);
		location.buttonBuySprite = location.buttonBuy.GetComponent<tk2dSprite>();
		location.labelname = Child<TextMesh>(location.gameObject, "Name");
		location.labelCoins = Child<TextMesh>(location.gameObject, "Coins");
		location.iconBought = Child<Renderer>(location.gameObject, "IconBought");

		StoreController store = Host.Add<StoreController>();
		store.labelCoins = Child<TextMesh>(store.gameObject, "LabelCoins");
		store.weaponsButton = Child<Renderer>(store.gameObject, "WeaponsButton");
		store.catapultsButton = Child<Renderer>(store.gameObject, "CatapultsButton");
		store.coinsButton = Child<Renderer>(store.gameObject, "CoinsButton");
		store.locationsButton = Child<Renderer>(store.gameObject, "LocationsButton");
		// Card prefabs are marked as prefabs so StoreController instantiates copies under the page
		// positions.
		store.weaponsCardPrefab = Prefab(weapon.gameObject);
		store.coinsCardPrefab = Prefab(coins.gameObject);
		store.catapultCardPrefab = Prefab(catapult.gameObject);
		store.locationsCardPrefab = Prefab(location.gameObject);
		store.pageWeaponsManager = Host.Add<GUIManager>();
		store.pageCoinsManager = Host.Add<GUIManager>();
		store.pageCatapultsManager = Host.Add<GUIManager>();
		store.pageLocationsManager = Host.Add<GUIManager>();
		store.weaponsCardsPosition = Position(store.pageWeaponsManager, "WeaponsCards");
		store.coinPurchasesPosition = Position(store.pageCoinsManager, "CoinsCards");
		store.catapultCardsPosition = Position(store.pageCatapultsManager, "CatapultCards");
		store.locationsCardsPositions = Position(store.pageLocationsManager, "LocationsCards");
		return store;
	}

	/// <summary>The cards that Start placed under a position, in order.</summary>
	public static T[] Cards<T>(Transform position) where T : Component
	{
		List<T> cards = new List<T>();
		// Iterating a Transform yields its direct children in sibling order, which matches the
		// order of the cards.
		foreach (Transform t in position)
			cards.Add(t.GetComponent<T>());
		return cards.ToArray();
	}

	public static void Press(tk2dButtonSelectInt button)
	{
		// Does what a click does: sends the button's message, with its card index, to the target.
		button.targetObject.SendMessage(button.messageName, button.message);
	}

	public static void Press(tk2dButtonSelectWeapon button)
	{
		button.targetObject.SendMessage(button.messageName, button.message);
	}
}

public class StoreTests : IDisposable
{
	StoreController store;

	// The billing events are static: a store left over would still take them, as no scene unload
	// disables it here.
	public void Dispose()
	{
		// Unity's bool conversion is false for a destroyed store, so only a live one is disabled.
		if (store)
			store.enabled = false;
		// The coin-pack test makes the network reachable, so it is set back to unreachable for
		// later tests.
		Application.internetReachability = NetworkReachability.NotReachable;
	}

	StoreController Open(int coins, bool fromGame = false)
	{
		store = StoreScene.Build(fromGame);
		// Coins are set after Build and before the step that runs Start, so the label shows this
		// balance.
		CoinsManager.SetCoins(coins);
		EngineHost.Step(0.02f);
		return store;
	}

	[Fact]
	public void StartBuildsTheCardsAndShowsTheWeaponsPage()
	{
		Open(1234);
		Assert.Equal("1234", store.labelCoins.text);
		WeaponsCard[] weapons = StoreScene.Cards<WeaponsCard>(store.weaponsCardsPosition);
		Assert.Equal(20, weapons.Length);
		Assert.Equal(WeaponTypes.Axe, weapons[0].GetWeaponType());
		Assert.Equal(WeaponTypes.BurningAccordeon, weapons[19].GetWeaponType());
		// Card 4 is Rock, and its label shows the plist price.
		Assert.Equal("Coins :" + StoreRegistry.GetWeaponCoins(WeaponTypes.Rock), weapons[4].labelCoins.text);
		Assert.Equal(5, StoreScene.Cards<CoinsCard>(store.coinPurchasesPosition).Length);
		Assert.Equal(3, StoreScene.Cards<CatapultCard>(store.catapultCardsPosition).Length);
		Assert.Equal(5, StoreScene.Cards<LocationsCards>(store.locationsCardsPositions).Length);
		Assert.True(store.pageWeaponsManager.gameObject.active);
		Assert.False(store.pageCoinsManager.gameObject.active);
		Assert.True(store.weaponsButton.enabled);
		Assert.False(store.coinsButton.enabled);
		Assert.NotNull(GameObject.Find("MenuMusic"));
		// The store sets the returning-from-store flag that stops GameController from counting the
		// next level.
		Assert.True(StoreRegistry.GetReturningFromStore());

		store.OnButtonCoins();
		Assert.True(store.pageCoinsManager.gameObject.active);
		Assert.False(store.pageWeaponsManager.gameObject.active);
		Assert.True(store.coinsButton.enabled);
		Assert.False(store.weaponsButton.enabled);
		EngineHost.Step(0.02f);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void BuyingAWeaponTakesItsCoinsAndMarksTheCard()
	{
		Open(1000);
		WeaponsCard card = StoreScene.Cards<WeaponsCard>(store.weaponsCardsPosition)[8];
		Assert.Equal(WeaponTypes.DoubleAxe, card.GetWeaponType());
		Assert.False(card.statusIcon.renderer.enabled);
		StoreScene.Press(card.buttonBuy);
		Assert.True(StoreRegistry.GetWeaponPurchased(WeaponTypes.DoubleAxe));
		// DoubleAxe costs 510, so 1000 coins leave 490.
		Assert.Equal(1000 - 510, CoinsManager.GetCoins());
		Assert.Equal("490", store.labelCoins.text);
		Assert.Equal("Bought", card.statusIcon.GetSpriteName());
		Assert.True(card.statusIcon.renderer.enabled);
		Assert.Equal(Color.grey, card.buttonBuySprite.color);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void AWeaponAlreadyHeldOrTooDearIsNotBought()
	{
		// Built without Open so Rock can be marked as reached before Start draws the cards.
		store = StoreScene.Build(false);
		CoinsManager.SetCoins(1000);
		WeaponsInfo.SetWeaponReached(WeaponTypes.Rock);
		EngineHost.Step(0.02f);
		WeaponsCard[] cards = StoreScene.Cards<WeaponsCard>(store.weaponsCardsPosition);
		Assert.Equal("Reached", cards[4].statusIcon.GetSpriteName());
		StoreScene.Press(cards[4].buttonBuy);
		// A reached weapon is not bought again, and the coins stay at 1000.
		Assert.False(StoreRegistry.GetWeaponPurchased(WeaponTypes.Rock));
		Assert.Equal(1000, CoinsManager.GetCoins());

		Assert.Equal(WeaponTypes.BurningAccordeon, cards[19].GetWeaponType());
		StoreScene.Press(cards[19].buttonBuy);
		Assert.False(StoreRegistry.GetWeaponPurchased(WeaponTypes.BurningAccordeon));
		Assert.Equal(1000, CoinsManager.GetCoins());
	}

	[Fact]
	public void BuyingACatapultSelectsItAndABoughtOneIsSelectedFree()
	{
		Open(2000);
		// Catapult 0 is marked as bought after the cards exist, so its card still shows it as
		// unselected.
		CatapultsRegistry.SetCatapultPurchased(0);
		CatapultCard[] cards = StoreScene.Cards<CatapultCard>(store.catapultCardsPosition);
		StoreScene.Press(cards[1].buttonBuy);
		Assert.True(CatapultsRegistry.GetCatapultPurchased(1));
		Assert.True(CatapultsRegistry.IsCatapultSelected(1));
		// Catapult 1 costs 1500, so 2000 coins leave 500.
		Assert.Equal(2000 - 1500, CoinsManager.GetCoins());
		Assert.True(cards[1].statusIcon.renderer.enabled);
		Assert.False(cards[0].statusIcon.renderer.enabled);

		StoreScene.Press(cards[0].buttonBuy);
		Assert.True(CatapultsRegistry.IsCatapultSelected(0));
		// Selecting an already bought catapult costs nothing.
		Assert.Equal(500, CoinsManager.GetCoins());

		StoreScene.Press(cards[2].buttonBuy);
		// Catapult 2 is priced at 3570 in the plist, more than the 500 left, so nothing changes.
		Assert.False(CatapultsRegistry.GetCatapultPurchased(2));
		Assert.True(CatapultsRegistry.IsCatapultSelected(0));
		Assert.Equal(500, CoinsManager.GetCoins());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void BuyingTheNextLocationUnlocksIt()
	{
		Open(4000);
		LevelRegistry.UnlockLocation(0);
		// Location 0 is opened with its level 5 unlocked before the next location is bought.
		LevelRegistry.SetLocked(0, 5, false);
		LocationsCards[] cards = StoreScene.Cards<LocationsCards>(store.locationsCardsPositions);
		StoreScene.Press(cards[1].buttonBuy);
		Assert.False(LevelRegistry.GetLocationLocked(1));
		// Progress moves on to the new location's first level.
		Assert.Equal(1, LevelRegistry.GetProgressLocation());
		Assert.Equal(0, LevelRegistry.GetProgressLevel());
		Assert.False(LevelRegistry.IsLevelLocked(1, 0));
		// 4000 minus the 3500 paid for location 1 leaves 500.
		Assert.Equal(500, CoinsManager.GetCoins());
		Assert.True(cards[1].iconBought.enabled);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ALocationOpenBehindALockedOneOrTooDearIsNotBought()
	{
		Open(4000);
		LevelRegistry.UnlockLocation(0);
		LevelRegistry.UnlockLocation(1);
		LocationsCards[] cards = StoreScene.Cards<LocationsCards>(store.locationsCardsPositions);
		// Location 1 is already open, so pressing it takes no coins.
		StoreScene.Press(cards[1].buttonBuy);
		Assert.Equal(4000, CoinsManager.GetCoins());

		// Location 3 sits behind the locked location 2 and is refused.
		StoreScene.Press(cards[3].buttonBuy);
		Assert.True(LevelRegistry.GetLocationLocked(3));
		Assert.Equal(4000, CoinsManager.GetCoins());

		// 3499 is one coin under the 3500 that location 1 cost above.
		CoinsManager.SetCoins(3499);
		StoreScene.Press(cards[2].buttonBuy);
		Assert.True(LevelRegistry.GetLocationLocked(2));
		Assert.Equal(3499, CoinsManager.GetCoins());
	}

	[Fact]
	public void ACoinPackIsAddedOnlyWhenTheBillingServiceAnswersPaid()
	{
		List<string> asked = new List<string>();
		Action<string> unpaid = asked.Add;
		// The handler records each product sent to purchaseFailedEvent. It is removed in finally
		// because the event is static and would outlive the test.
		IABAndroidManager.purchaseFailedEvent += unpaid;
		try {
			Open(100);
			CoinsCard pack = StoreScene.Cards<CoinsCard>(store.coinPurchasesPosition)[1];
			StoreScene.Press(pack.buttonBuy);
			// With the network unreachable, the press never reaches billing.
			Assert.Empty(asked);

			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			StoreScene.Press(pack.buttonBuy);
			// Pack 1 asks for "fzcoins5000", and coins are unchanged until a purchase succeeds.
			Assert.Equal(new[] { "fzcoins5000" }, asked);
			Assert.Equal(100, CoinsManager.GetCoins());

			// Only the success event adds the pack's coins: 100 plus 5000 gives 5100, and the
			// label updates.
			IABAndroidManager.RaisePurchaseSucceeded(asked[0]);
			Assert.Equal(5100, CoinsManager.GetCoins());
			Assert.Equal("5100", store.labelCoins.text);
		} finally {
			IABAndroidManager.purchaseFailedEvent -= unpaid;
		}
	}

	[Fact]
	public void CloseGoesBackToTheGameOrElseToTheMainMenu()
	{
		Open(0, fromGame: true);
		store.OnButtonClose();
		EngineHost.Step(0.02f);
		Assert.Equal(new[] { LevelNames.game }, Host.Loaded);
		// Returning to the game removes MenuMusic.
		Assert.Null(GameObject.Find("MenuMusic"));

		// Open runs Host.Fresh again, so Host.Loaded holds only this second close.
		Open(0, fromGame: false);
		store.OnButtonClose();
		EngineHost.Step(0.02f);
		Assert.Equal(new[] { LevelNames.mainMenu }, Host.Loaded);
		Assert.NotNull(GameObject.Find("MenuMusic"));
	}
}
