/*
 * Runs the store scene: it builds card rows for weapons, coin packs, catapults and locations under
 * anchor transforms, switches between four tab pages, and handles purchases paid either in coins
 * or through Android in-app billing. Start creates the cards, which fills the weaponsCards,
 * catapultCards and locationsCards arrays. UpdateGUI then walks those arrays to grey out and mark
 * each card against the CoinsManager balance. Coin-priced purchases update the registries,
 * subtract coins by passing a negative amount to AddCoins and show an EtceteraAndroid alert. Coin
 * packs are requested from IABAndroid, and the success event subscribed in OnEnable credits the
 * coins.
 */
using UnityEngine;

public class StoreController : MonoBehaviour {
	
	/// <summary>
	/// Replays a stored coin-pack request. OnBuyCoins clears requestedBuyCoin only after its
	/// network check passes, so with no network the flag stays set and a later call tries again.
	/// </summary>
	void AttemptFinishPurchase () {
		Debug.Log ("requestedBuyCoin = " + requestedBuyCoin);
		if (requestedBuyCoin == true) {
			OnBuyCoins (coinRequest);
		}
	}

	public TextMesh labelCoins;
	
	
	public Renderer weaponsButton;
	public Renderer catapultsButton;
	public Renderer coinsButton;
	public Renderer locationsButton;
	
	public GameObject weaponsCardPrefab;
	public GameObject coinsCardPrefab;
	public GameObject catapultCardPrefab;
	public GameObject locationsCardPrefab;
	
	public Transform pageWeapons;
	public Transform weaponsCardsPosition;
	public Transform coinPurchasesPosition;
	public Transform catapultCardsPosition;
	public Transform locationsCardsPositions;
	

	/// <summary>
	/// The weapons grid has 10 columns by 2 rows, which gives 20 card slots. Neighbouring cards are
	/// 45 world units apart horizontally and 65 vertically.
	/// </summary>
	int weaponsColumns = 10;
	int weaponsRows = 2;
	int weaponsSpacingHorizontal = 45;
	int weaponsSpacingVertical = 65;

	public GUIManager pageWeaponsManager;
	public GUIManager pageCoinsManager;
	public GUIManager pageCatapultsManager;
	public GUIManager pageLocationsManager;
	
	
	int weaponsTotal;
	WeaponsCard[] weaponsCards;
	CatapultCard[] catapultCards;
	LocationsCards[] locationsCards;

	bool _processingTransaction = false; // means that waiting for PlayStore to response
	
	public Renderer storeButtonCover;
	
	string[] productIdentifiers;
	bool productsListRecieved;
	
	bool rememberedFullScreen = true; // for some reason after using IAB -> (not IABAndroidManager.isIABEnabled), game changes the screen to not fullscreen, whatever
	
	/// <summary>
	/// Lays out weapon cards column by column: the inner loop walks the rows, so index 0 is column
	/// 0 row 0, index 1 is column 0 row 1, and index 2 starts column 1.
	/// </summary>
	void CreateWeaponsCards () {
		weaponsTotal = weaponsColumns * weaponsRows;
		weaponsCards = new WeaponsCard[weaponsTotal];
		int cardIndex = 0;
		
		// weaponType++ moves to the next enum value, so the cards follow the WeaponTypes
		// declaration order starting from Axe.
		WeaponTypes weaponType = WeaponTypes.Axe;
		for (int i = 0; i < weaponsColumns; i ++) {
			for (int j = 0; j < weaponsRows; j ++) {
				// Rows go downward from the anchor. For example, i = 1 and j = 1 gives x + 45 and
				// y − 65.
				Vector3 workingPosition = new Vector3 (weaponsCardsPosition.position.x + i * weaponsSpacingHorizontal, weaponsCardsPosition.position.y - (j * weaponsSpacingVertical), weaponsCardsPosition.position.z);
				GameObject goTempCard = Instantiate (weaponsCardPrefab, workingPosition, Quaternion.identity) as GameObject;
				goTempCard.transform.parent = weaponsCardsPosition;
				WeaponsCard tempCard = goTempCard.GetComponent<WeaponsCard>();
				tempCard.Init (weaponType, gameObject);
				weaponsCards[cardIndex] = tempCard;
				// Creation stops once the BurningAccordeon card is stored, even if grid slots
				// remain. The return comes before cardIndex is incremented.
				if (weaponType == WeaponTypes.BurningAccordeon) {
					return;
				}
				cardIndex ++;
				weaponType ++;
			}
		}
	}
	
	void CreateCatapultsCards () {
		int catapultsTotal = CatapultsRegistry.GetCatapultsAmount();
		
		int catapultDistance = 80; // distance between cards
		// Catapult cards sit in one row, 80 units apart along x, and array index i matches the
		// registry index.
		catapultCards = new CatapultCard[catapultsTotal];
		for (int i = 0; i < catapultsTotal; i ++) {
			CatapultSpec tempSpec = CatapultsRegistry.GetCatapultSpec (i);

			int price = tempSpec.GetPrice();
			
			int distanceStars = tempSpec.GetDistanceStars ();
			
			Vector3 workingPosition = new Vector3 (catapultCardsPosition.position.x, catapultCardsPosition.position.y, catapultCardsPosition.position.z);
			workingPosition.x += i * catapultDistance;
			GameObject goTempCard = Instantiate (catapultCardPrefab, workingPosition, Quaternion.identity) as GameObject;
			goTempCard.transform.parent = catapultCardsPosition;
			CatapultCard tempCard = goTempCard.GetComponent<CatapultCard>();
			tempCard.Init (i, this.gameObject);
			catapultCards[i] = tempCard;
			// The first catapult card starts greyed out. UpdateGUI sets the greyed state again
			// afterwards.
			if (i == 0) {
				tempCard.SetGreyedOut (true);
			}
		}
	}
	
	void UpdateCoinsText () {
		labelCoins.text = CoinsManager.GetCoins().ToString ();
	}
	/// <summary>
	/// Recomputes every card's appearance from the current coin balance and the registries. It
	/// depends on the card arrays already filled in Start.
	/// </summary>
	void UpdateGUI () {
		UpdateCoinsText ();
		int coins = CoinsManager.GetCoins();
		for (int i = 0; i < weaponsCards.Length; i ++) {
			
			WeaponTypes weap = weaponsCards[i].GetWeaponType(); // duplicate, because of functions params

			int weaponCoins = StoreRegistry.GetWeaponCoins(weap);
			
			bool disabled = false;

			// The status icon is reset to None first. An unaffordable weapon stays at None, while
			// Reached takes priority over Bought. Any of these three cases greys the card out.
			weaponsCards[i].SetStatusIcon (CardStatusIcons.None);
			if (weaponCoins > coins) { //not a copy-paste
				weaponsCards[i].SetStatusIcon (CardStatusIcons.None);
				disabled = true;
			}
			if (WeaponsInfo.GetWeaponReached(weap)) {
				weaponsCards[i].SetStatusIcon (CardStatusIcons.Reached);
				disabled = true;
			} else if (StoreRegistry.GetWeaponPurchased(weap)) {
				weaponsCards[i].SetStatusIcon (CardStatusIcons.Bought);
				disabled = true;
			}
	

			weaponsCards[i].SetGreyedOut(disabled);
		}
		
		for (int i = 0; i < catapultCards.Length; i ++) {
			bool isSelected = CatapultsRegistry.GetCatapultSelected() == i;
			catapultCards[i].SetStatusIconActivated (isSelected);
			// An unaffordable, unbought catapult is greyed and its button switched off. An owned,
			// selected catapult is greyed but clickable. An owned, unselected one is shown
			// normally. An unbought but affordable catapult matches no branch, so it keeps
			// whatever state it already had.
			if (CatapultsRegistry.GetCatapultSpec(i).GetPrice() > coins && !CatapultsRegistry.GetCatapultPurchased (i)) {
				catapultCards[i].SetGreyedOut(true);
				catapultCards[i].SetButtonActivate (false);
			} else if (CatapultsRegistry.GetCatapultPurchased (i) && (CatapultsRegistry.IsCatapultSelected(i))) {
				catapultCards[i].SetGreyedOut(true);
				catapultCards[i].SetButtonActivate (true);
			} else if (CatapultsRegistry.GetCatapultPurchased (i) && (!CatapultsRegistry.IsCatapultSelected(i))) {
				catapultCards[i].SetGreyedOut(false);
				catapultCards[i].SetButtonActivate (true);
			}
		}
		
		for (int i = 0; i < locationsCards.Length; i ++) {
			// A location is greyed when the player can't afford it or when it is already unlocked.
			if (StoreRegistry.GetLocationCost (i) > coins || LevelRegistry.GetLocationLocked (i) == false) {
				locationsCards[i].SetGreyedOut (true);
			} else {
				locationsCards[i].SetGreyedOut (false);
			}
			locationsCards[i].SetIconBought (! LevelRegistry.GetLocationLocked(i));
			// Location 0 never shows the bought icon, even when it is unlocked.
			if (i == 0) {
				locationsCards[i].SetIconBought (false);
			}
		}
		
	}
	void DisableGUIManagers () {
		pageWeaponsManager.DisableGUI();
		pageCoinsManager.DisableGUI();
		pageCatapultsManager.DisableGUI();
		pageLocationsManager.DisableGUI();

	}
	/// <summary>
	/// All four page managers are disabled before the chosen one is enabled, so only one page is
	/// ever active.
	/// </summary>
	void EnableGUI (GUIManager guiManager) {
		DisableGUIManagers();
		guiManager.EnableGUI();
	}
	
	/// <summary>
	/// Coin-pack cards are not kept in an array, so UpdateGUI never touches them. Each card gets
	/// its index and its CoinPurchase entry.
	/// </summary>
	void CreateCoinsCards () {
		int purchasesNumber = StoreRegistry.GetCoinPurchasesAmount();
		
		int coinsDistance = 50;
		for (int i = 0; i < purchasesNumber; i ++) {
			Vector3 workingPosition = new Vector3 (coinPurchasesPosition.position.x, coinPurchasesPosition.position.y, coinPurchasesPosition.position.z);
			workingPosition.x += i * coinsDistance;
			GameObject goTempCard = Instantiate (coinsCardPrefab, workingPosition, Quaternion.identity) as GameObject;
			goTempCard.transform.parent = coinPurchasesPosition;
			CoinsCard tempCard = goTempCard.GetComponent<CoinsCard>();
			tempCard.Init (i, StoreRegistry.GetCoinPurchase(i), this.gameObject);
		}
	}
	
	void CreateLocationsCards () {
		int locationsNumber = LevelRegistry.locationsNumber;
		
		locationsCards = new LocationsCards[locationsNumber];
		int locationsDistance = 50;
		for (int i = 0; i < locationsNumber; i ++) {
			Vector3 workingPosition = new Vector3 (locationsCardsPositions.position.x, locationsCardsPositions.position.y, locationsCardsPositions.position.z);
			workingPosition.x += i * locationsDistance;
			GameObject goTempCard = Instantiate (locationsCardPrefab, workingPosition, Quaternion.identity) as GameObject;
			goTempCard.transform.parent = locationsCardsPositions;
			locationsCards[i] = goTempCard.GetComponent<LocationsCards>();
			locationsCards[i].Init (i, this.gameObject);
		}
	}
	
	/// <summary>
	/// The screen mode is recorded first, then the return-from-store flag is set, bundles are
	/// unloaded and persistent menu music is created.
	/// </summary>
	public void Start ()
	{
		rememberedFullScreen = Screen.fullScreen;

		StoreRegistry.SetReturningFromStore (true);
		
		Loader.UnloadBundles();
		
		CreatePersistentObject.Create("MenuMusic");
		
		// The weapons tab is opened before any cards exist, so the store always starts on that
		// page.
		OnButtonWeapons();
		
		CreateWeaponsCards();
		CreateCoinsCards ();
		CreateCatapultsCards();
		CreateLocationsCards();
		
		// UpdateGUI must come after the create calls, because it reads the weapons, catapults and
		// locations arrays they fill.
		UpdateGUI();
		
	}
	
	public void DisableButtons () {
		weaponsButton.enabled = false;
		catapultsButton.enabled = false;

		// coinsButton is checked before use, so DisableButtons still works when it is unassigned.
		if (coinsButton) {
			coinsButton.enabled = false;
		}
		
		locationsButton.enabled = false;
	}
	
	
	/// <summary>
	/// Each tab handler activates its page, turns off every tab renderer and then turns its own
	/// back on, so only one tab is shown as selected.
	/// </summary>
	public void OnButtonWeapons ()
	{
		EnableGUI (pageWeaponsManager);
		DisableButtons();
		weaponsButton.enabled = true;
	}
	
	public void OnButtonCatapults ()
	{
		EnableGUI (pageCatapultsManager);
		DisableButtons();
		catapultsButton.enabled = true;
	}
	public void OnButtonCoins ()
	{
		EnableGUI (pageCoinsManager);
		DisableButtons();
		coinsButton.enabled = true;
	}
	
	public void OnButtonLocations ()
	{
		EnableGUI (pageLocationsManager);
		DisableButtons();
		locationsButton.enabled = true;
	}
	
	
	/// <summary>
	/// When the player came from a game, the menu music is destroyed before the game level loads.
	/// Otherwise the main menu loads, and on iPad its asset bundle is queued first.
	/// </summary>
	public void OnButtonClose () {
		if (Loader.GetIsReturningFromGame () == true) {
			Destroy (GameObject.Find("MenuMusic"));
			Loader.SetLoadLevel (LevelNames.game);
		} else {
			if (DeviceTypes.GetDeviceType () == DeviceTypesList.Ipad) {
				Loader.AddAssetBundleToLoad (AssetBundleNames.MAIN_MENU_IPAD);
			}
			Loader.SetLoadLevel (LevelNames.mainMenu);
		}
	}
	
	public void OnGame () {
		Destroy (GameObject.Find("MenuMusic"));
		Loader.SetLoadLevel (LevelNames.game);
	}
		
	public void OnMenu () {
		if (DeviceTypes.GetDeviceType () == DeviceTypesList.Ipad) {
			Loader.AddAssetBundleToLoad (AssetBundleNames.MAIN_MENU_IPAD);
		}
		Loader.SetLoadLevel (LevelNames.mainMenu);
	}
	

	
	/// <summary>
	/// Ownership is checked before funds, so a weapon that is already reached or bought is refused
	/// whatever the balance. The insufficient-funds and already-owned branches leave the GUI
	/// unchanged.
	/// </summary>
	public void OnBuyWeapon (WeaponTypes weaponType) {
		int neededCoins = StoreRegistry.GetWeaponCoins(weaponType);
		int haveCoins = CoinsManager.GetCoins();
		if (WeaponsInfo.GetWeaponReached(weaponType) || StoreRegistry.GetWeaponPurchased(weaponType)) {
			string log = "You already have this weapon";
			EtceteraAndroid.showAlert ("Oops!", log, "ok");
			Debug.Log (log);
		} else if (haveCoins >= neededCoins) {
			string text = "Purchase Successful!";
			string log = "Congratulations!";
			EtceteraAndroid.showAlert (log, text, "ok");
			Debug.Log ("weapon \t" + weaponType + "bought!");
			StoreRegistry.SetWeaponPurchased(weaponType);
			// Coins are spent by adding a negative amount.
			CoinsManager.AddCoins(- neededCoins);
			UpdateGUI ();
		} else {
			string log = "Insufficient Funds";
			EtceteraAndroid.showAlert ("Oops!", log, "ok");
			Debug.Log (log);
		}
	}
	
	#region IAB
	
	// debug only in app purchase replacement
	bool requestedBuyCoin = false;
	int coinRequest = -1;
	
	/// <summary>
	/// With no network the method alerts and returns early. Otherwise it starts an IABAndroid
	/// purchase whose outcome arrives later through the subscribed events.
	/// </summary>
	public void OnBuyCoins (int purchaseArrayNumber) {
		if (Application.internetReachability == NetworkReachability.NotReachable) {
		
			string text = "Network not found";
			string log = "Oops";
			EtceteraAndroid.showAlert (log, text, "ok");
			return;
		}
		
		
		
		requestedBuyCoin = false;
		CoinPurchase purc = StoreRegistry.GetCoinPurchase (purchaseArrayNumber);
		string log1 = "buying " + purc.GetCoinsAmount () + " coins for " + purc.GetPriceDollars () + "$";
		Debug.Log (log1);
		// The product id is "fzcoins" followed by the pack's coin amount, so a 500-coin pack
		// requests "fzcoins500". purchaseSucceededEvent reads that number back out of the id.
		string productId = "fzcoins" + purc.GetCoinsAmount ();
		IABAndroid.purchaseProduct (productId);
		Debug.Log ("product id =" + productId);
	}

	#endregion
	

		
	/// <summary>
	/// Clicking an owned catapult only selects it. Buying one selects it as well, and the GUI is
	/// refreshed in every case.
	/// </summary>
	public void OnBuyCatapult (int catapultNumber) {
		int coins = CoinsManager.GetCoins();
		int price = CatapultsRegistry.GetCatapultSpec(catapultNumber).GetPrice();
		
		if (CatapultsRegistry.GetCatapultPurchased (catapultNumber)) {
			// select catapult
			CatapultsRegistry.SetCatapultSelected (catapultNumber);
		} else if (!CatapultsRegistry.GetCatapultPurchased (catapultNumber) && price <= coins) {
				CatapultsRegistry.SetCatapultPurchased (catapultNumber);
				CatapultsRegistry.SetCatapultSelected (catapultNumber);
				CoinsManager.AddCoins (- price);
				string message = "You purchased the " + CatapultsRegistry.GetCatapultSpec (catapultNumber).GetCatapultName();
				Debug.Log (message);
				EtceteraAndroid.showAlert ("Congratulations!", message, "ok");
			
		} else {
			NotifyNotEnoughCoins ();
		}
		UpdateGUI ();
	}
	

	void NotifyNotEnoughCoins () {
			string message = "Not enough coins";
			Debug.Log (message);
			EtceteraAndroid.showAlert ("Oops!", message, "Ok");
	}
	
	
	/// <summary>
	/// A location can only be bought while it is locked and the location before it is unlocked.
	/// </summary>
	public void OnBuyLocation (int locationNumber) {

		// An already unlocked location returns here, before UpdateGUI runs.
		if (LevelRegistry.GetLocationLocked (locationNumber) == false) {

			string message = "This location is already unlocked";
			EtceteraAndroid.showAlert ("Store!", message, "Ok");
			return;
		} else if (LevelRegistry.GetLocationLocked (locationNumber)
		           && LevelRegistry.GetLocationLocked (locationNumber-1) == false) {
			// When the player can't afford it, this branch does nothing itself. The check after
			// the if-chain reports the shortfall.
			if (CoinsManager.GetCoins () >= StoreRegistry.GetLocationCost (locationNumber)) {
				CoinsManager.AddCoins (- StoreRegistry.GetLocationCost (locationNumber));
				LevelRegistry.UnlockLocation (locationNumber);
				string message = "Level Unlocked!";
				Debug.Log (message);
				EtceteraAndroid.showAlert ("Congratulations!", message, "Ok");
			}

		} else if (LevelRegistry.GetLocationLocked (locationNumber)
		           && LevelRegistry.GetLocationLocked (locationNumber-1) == true){
			string message = "You must unlock the previous locations first!";
			EtceteraAndroid.showAlert ("Oops!", message, "Ok");
			Debug.Log (message);
		}
		
		
		// After a successful purchase the location is no longer locked, so this notice only fires
		// in the unaffordable case of the buy branch.
		if (CoinsManager.GetCoins () < StoreRegistry.GetLocationCost (locationNumber)
		    && LevelRegistry.GetLocationLocked (locationNumber)
		    && (LevelRegistry.GetLocationLocked (locationNumber-1) == false)) {
			Debug.Log ("!!!!!!!!!!!");	
			NotifyNotEnoughCoins ();
		}
		Debug.Log (LevelRegistry.GetLocationLocked (locationNumber));
		
		UpdateGUI ();
	}
	
/// <summary>
/// Subscribes the billing handlers while the component is enabled. Each one must be paired with a
/// matching removal in OnDisable.
/// </summary>
void OnEnable() {
		IABAndroidManager.billingSupportedEvent +=new System.Action<bool>(billingSupportedEvent);
		IABAndroidManager.purchaseSignatureVerifiedEvent +=new System.Action<string,string>(purchaseSignatureVerifiedEvent);
		IABAndroidManager.purchaseSucceededEvent +=new System.Action<string>(purchaseSucceededEvent);
		IABAndroidManager.purchaseCancelledEvent +=new System.Action<string>(purchaseCancelledEvent);
		IABAndroidManager.purchaseRefundedEvent +=new System.Action<string>(purchaseRefundedEvent);
		IABAndroidManager.purchaseFailedEvent +=new System.Action<string>(purchaseFailedEvent);
		IABAndroidManager.transactionsRestoredEvent +=new System.Action(transactionsRestoredEvent);
		IABAndroidManager.transactionRestoreFailedEvent +=new System.Action<string>(transactionRestoreFailedEvent);
	}
	
	
	/// <summary>
	/// Removal with a new delegate still works, because C# delegates compare equal when they share
	/// the same target and method. Without it, events would reach a disabled or destroyed store.
	/// </summary>
	void OnDisable()
	{
		IABAndroidManager.billingSupportedEvent -=new System.Action<bool>(billingSupportedEvent);
		IABAndroidManager.purchaseSignatureVerifiedEvent -=new System.Action<string,string>(purchaseSignatureVerifiedEvent);
		IABAndroidManager.purchaseSucceededEvent -=new System.Action<string>(purchaseSucceededEvent);
		IABAndroidManager.purchaseCancelledEvent -=new System.Action<string>(purchaseCancelledEvent);
		IABAndroidManager.purchaseRefundedEvent -=new System.Action<string>(purchaseRefundedEvent);
		IABAndroidManager.purchaseFailedEvent -=new System.Action<string>(purchaseFailedEvent);
		IABAndroidManager.transactionsRestoredEvent -=new System.Action(transactionsRestoredEvent);
		IABAndroidManager.transactionRestoreFailedEvent -=new System.Action<string>(transactionRestoreFailedEvent);
	}
	
	
	public void billingSupportedEvent (bool isSupported) {
		Debug.Log("billingSupportedEvent: " + isSupported);
	}


	void purchaseSignatureVerifiedEvent (string signedData, string signature)
	{
		Debug.Log("purchaseSignatureVerifiedEvent. signedData: " + signedData + ", signature: " + signature);
	}
	/// <summary>
	/// Credits the number of coins encoded in the product id rather than looking the pack up.
	/// </summary>
	void purchaseSucceededEvent(string productId) {
		Debug.Log("purchaseSucceededEvent: " + productId);
		string pattern = @"[^0-9]";
		// Removing every non-digit turns "fzcoins500" into "500". An id with no digits gives an
		// empty string, TryParse fails, and zero coins are added.
		string result = System.Text.RegularExpressions.Regex.Replace(productId, pattern, string.Empty);
		int iResult = 0;
		int.TryParse (result, out iResult);
		EtceteraAndroid.showAlert ("Purchase  Succeeded", "You purchased " + iResult + "coins!", "Ok");
		CoinsManager.AddCoins (iResult);
		// Only the coin label is refreshed here, not the card states that UpdateGUI sets.
		UpdateCoinsText();
	}
	
	void purchaseCancelledEvent(string productId) {
		Debug.Log("purchaseCancelledEvent: " + productId);
		EtceteraAndroid.showAlert ("Store", "Purchase  Cancelled", "Ok");
	}
		
	void purchaseRefundedEvent(string productId) {
		Debug.Log("purchaseRefundedEvent: " + productId);
		EtceteraAndroid.showAlert ("Store", "Purchase Refunded", "Ok");
	}
	
	void purchaseFailedEvent(string productId) {
		Debug.Log("purchaseFailedEvent: " + productId);
		EtceteraAndroid.showAlert ("Store", "Purchase  Failed", "Ok");
	}
	
	void transactionsRestoredEvent() {
		Debug.Log("transactionsRestoredEvent");
	}
	
	void transactionRestoreFailedEvent (string error) {
		Debug.Log("transactionRestoreFailedEvent: " + error);
	}
	
}
