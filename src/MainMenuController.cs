/*
 * Builds and drives the main menu. Init hides developer buttons, scales the background to the
 * screen aspect, maps each menu page to a scene GUIManager found by name, and lays out the level
 * slot grid. If the player is coming back from a game, Init also reopens the level page for the
 * stored location. Button handlers arrive as tk2d messages and switch pages through SetPage, which
 * uses a 0.3 s debounce on clickTimer; Update advances that timer. A location tap is rejected when
 * the swipe control moved past a device-dependent threshold since the press. Buying goes through
 * dialogs whose OK reply is routed by notEnoughCoinsDisplay and quitDialog.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainMenuController : MonoBehaviour {

	public GameObject mainMenu;
	public GameObject comix;
	public ComixPages comixPages;
	public int currentComixPage=0;
	public MenuPages menuPage=MenuPages.MainMenu;
	public float clickTimer=0f;
	public TextMesh labelDescription;
	public tk2dSprite zombieTitle;
	public Transform buttonZombieDescription;
	
	public LocationButtonElements[] locationButtonElements;
	public GameObject buttonPrefab;
	public Camera zombieButtonsCamera;
	int zombieButtonsRows=10;
	int zombieButtonsColumns=3;
	float zombieButtonDistance=35;
	public GameObject zombookIphoneMasks;
	public GameObject zombookIpadMasks;
	public GameObject zombookButtonsSwipe;
	public GameObject zombookButtonsSwipeController;
	/// <summary>
	/// Filled by InitGUIManagerDictionary. DeactivateGUIManagers and SetPage index every page from
	/// MainMenu to SelectLevel, so all of those keys must be present first.
	/// </summary>
	public Dictionary<MenuPages,GUIManager> guiManagers = new Dictionary<MenuPages, GUIManager>();
	float minClickTimer = 0.3f;
	public Transform zombookFrame2;
	public Transform levelSaveSlotsPositions;
	public GameObject levelSlotPrefab;
	public Transform selectedZombieRedGlow;
	tk2dButtonSelectZombie firstZombieButton;
	public Renderer[] stars;
	LevelSlot[] levelSlots;
	int levelSlotsRows=3;
	int levelSlotsCols=7;
	int levelSlotsDistance=35;
	/// <summary>
	/// selectedLocation drives the lock checks on the level page and the background bundle name
	/// used by OnStartGame.
	/// </summary>
	int selectedLocation=1,selectedLevel;
	public float touchTime=0;
	/// <summary>
	/// Swipe smooth value captured at mouse-down and compared with the value at tap time in
	/// OnSelectLocation.
	/// </summary>
	float previousSwipeSmooth =0f;
	public LevelSwipeCSLocal levelSwipe;
	float minSmoothValue;
	public int selectedBuyLocation;
	int currentOnScreenLocation;
	public Transform cameraSelectLocation;
	public Transform unlockButton;
	public TextMesh totalCoinsText;
	public Transform gameCenterButton;
	public tk2dSprite unlockButtonSprite;
	public Transform mainMenuBackground;
	public GameObject buttonAddCoins;
	public GameObject buttonReset;
	public Transform dialogBoxPosition;
	public Transform quitDialogPosition;
	string unlockLevelString = "Unlock Level";
	string goToStoreString = "Store";
	string menuMusic ="MenuMusic";
	
	/// <summary>
	/// Set when the not-enough-coins dialog is shown, so the next OK opens the store instead of
	/// retrying the purchase.
	/// </summary>
	bool notEnoughCoinsDisplay=false;
	bool quitDialog=false;


	public Transform buttonsColumn;

	public bool isLandscape=true;
	bool rememberedFullScreen=true;
	int rememberedScreenWidth,rememberedScreenHeight;
	public void Init(){
		BRAVERIABinding.ShowPopup();
		 
		// Builds that are not developer versions lose the add-coins and reset buttons.
		if(!DeviceTypes.GetDeviceDeveloperVersion()){
			Destroy(buttonAddCoins);
			Destroy(buttonReset);
		}
		Destroy(gameCenterButton.gameObject);
		float sceneAspect = Utils.GetSceneAspect();
		Debug.Log("screenAspect="+sceneAspect);
		// A 16:9 screen (about 1.78) scales the background by 1.2 and 16:10 (1.6) by 1.15. A 4:3
		// screen (1.33) keeps the prefab scale.
		if(sceneAspect>1.76){
			float backgroundScale = 1.2f;
			mainMenuBackground.localScale = new Vector3(backgroundScale,backgroundScale,backgroundScale);
		}else if(sceneAspect>1.59f){
			float backgroundScale = 1.15f;
			mainMenuBackground.localScale = new Vector3(backgroundScale,backgroundScale,backgroundScale);
		}
		// Creates the music object that OnStartGame later finds and destroys by the same name.
		CreatePersistentObject.Create(menuMusic);
		InitGUIManagerDictionary();
		DeactivateGUIManagers();
		guiManagers[MenuPages.MainMenu].EnableGUI();
		// The slots are created once here; UpdateSlotButtons repaints them when another location
		// is chosen.
		InitSelectLevelScreen(0);//0 stands for the starting location
		// iPad uses a smaller swipe tolerance (0.13) than other devices (0.3) when telling taps
		// from drags.
		if(DeviceTypes.GetDeviceType () == DeviceTypesList.Ipad){//if ipad
			minSmoothValue = 0.13f;
		}else{
			minSmoothValue = 0.3f;
		}
		UpdateLocationButtons();
		if(Loader.GetIsReturningFromGame()){
			int location = LevelRegistry.GetSelectedLocation ();
			Debug.Log ("RETURNING!!!-<<<" + location);
			DeactivateGUIManagers();
			// This runs while GetIsReturningFromGame is still true, which lets OnSelectLocation
			// skip its swipe check. The flag is cleared only afterwards.
			OnSelectLocation(location);//select location page
			// Enables the level page directly, because SetPage inside OnSelectLocation returns
			// without doing so whenever clickTimer is below 0.3 s.
			guiManagers[MenuPages.SelectLevel].EnableGUI();
			Loader.SetReturningFromGameFalse();

		}
	}

	void InitGUIManagerDictionary(){
		// Walks the enum from MainMenu to SelectLevel, so every value in that range needs a scene object
		// named "GUI" plus the value name.
		for(MenuPages menuPage=MenuPages.MainMenu;menuPage<=MenuPages.SelectLevel;menuPage++){//starts with MainMenu and ends with SelectLevel
			// Walks the enum from MainMenu to SelectLevel, so every value in that range needs a
			// scene object named "GUI" plus the value name.
			guiManagers[menuPage]=GameObject.Find("GUI"+menuPage.ToString()).GetComponent<GUIManager>();
			continue;
		}
	}

	void InitSelectLevelScreen(int currentLocation){
		int levelNum=0;
		LevelRegistry.Init();
		// Slots fill a 3×7 grid left to right, then top to bottom, 35 units apart. For example,
		// level 8 lands at row 1, column 1, offset (+35, -35) from the anchor.
		levelSlots = new LevelSlot[LevelRegistry.levelNumer];

		for(int row=0;row<levelSlotsRows;row++){
			for(int col=0;col<levelSlotsCols;col++){
				if(levelNum>LevelRegistry.levelNumer){
					return;
				}
				Vector3 pos = new Vector3(levelSaveSlotsPositions.position.x+levelSlotsDistance*col,
				                          levelSaveSlotsPositions.position.y-levelSlotsDistance*row,
				                          levelSaveSlotsPositions.position.z);
				GameObject slot = Instantiate(levelSlotPrefab,pos,Quaternion.identity)as GameObject;
				slot.transform.parent = levelSaveSlotsPositions.transform;
				levelSlots[levelNum] = slot.GetComponent<LevelSlot>();
				levelSlots[levelNum].SetLockActive(LevelRegistry.IsLevelLocked(currentLocation,levelNum));//set to locked
				levelSlots[levelNum].SetGlowActive(false);
				if(!LevelRegistry.IsLevelLocked(currentLocation,levelNum)){//if not locked
					levelSlots[levelNum].SetText(levelNum+1);
					int rescuedSquirrels = LevelRegistry.GetRescuedSquirrels(currentLocation,levelNum);
					levelSlots[levelNum].SetSquirrelsActive(rescuedSquirrels);
				}
				//init button
				tk2dButtonSelectInt slotButton = slot.GetComponent<tk2dButtonSelectInt>();
				slotButton.targetObject = gameObject;
				// The zero-based slot index is what OnSelectLevel later receives.
				slotButton.message = levelNum;
				levelNum++;
			}
		}
	}

	void UpdateSlotButtons(int currentLocation){
		
		// Stops at the first missing slot and leaves the rest unchanged.
		for(int i=0;i<LevelRegistry.levelNumer;i++){
			if(levelSlots[i]==null){
				Debug.Log(i+" is null ");
				return;
			}
			levelSlots[i].SetLockActive(LevelRegistry.IsLevelLocked(currentLocation,i));//set to locked
			levelSlots[i].SetGlowActive(false);
			if(!LevelRegistry.IsLevelLocked(currentLocation,i)){//if not locked
				levelSlots[i].SetText(i+1);
				int rescuedSquirrels = LevelRegistry.GetRescuedSquirrels(currentLocation,i);
				levelSlots[i].SetSquirrelsActive(rescuedSquirrels);
			}else{
				// Slots are reused across locations, so locked ones are explicitly blanked here
				// rather than keeping another location's number and squirrels.
				levelSlots[i].SetTextEmpty();
				levelSlots[i].DisableSquirrels();
			}
		}
	}

	void UpdateLocationButtons(){
		for(int i=0;i<locationButtonElements.Length;i++){
			if(LevelRegistry.GetLocationLocked(i)){
				locationButtonElements[i].SetVisualsLocked(i);
			}else{
				locationButtonElements[i].SetVisualsUnlocked();
			}
		}
		totalCoinsText.text = "Total coins:"+CoinsManager.GetCoins();
	}

	void Update () {
		clickTimer += Time.deltaTime;

		if(Input.GetMouseButtonDown(0)){
			// On press, the swipe value is recorded and touchTime restarts; touchTime then grows
			// while the button is held.
			previousSwipeSmooth = levelSwipe.swipeCtrl.smoothValue;
			touchTime = 0f;
		}

		if(Input.GetMouseButton(0)){
			touchTime += Time.deltaTime;
		}
		bool buyIconActive = false;
		if(Input.GetMouseButtonUp(0)){
	
		}
		// A locked location whose button sits within 100 units of cameraSelectLocation shows the
		// unlock icon. The icon is opaque only if coins cover the cost and the previous location
		// is unlocked; otherwise it is drawn at 30% alpha. The last matching index is remembered
		// for OnButtonUnlock.
		for(int i=0;i<locationButtonElements.Length;i++){
			if(Utils.Get2DDistance(locationButtonElements[i].transform.position,cameraSelectLocation.position)<100){
				if(LevelRegistry.GetLocationLocked(i)){
					buyIconActive = true;
					if(CoinsManager.GetCoins()>=StoreRegistry.GetLocationCost(i)&& !LevelRegistry.GetLocationLocked(i-1)){
						unlockButtonSprite.color=Color.white;
					}else{
					unlockButtonSprite.color=new Color(1,1,1,0.3f);
					}
					currentOnScreenLocation = i;
				}
			}

		}
		unlockButton.renderer.enabled = buyIconActive;

	}
	
	void DeactivateGUIManagers(){
		for(MenuPages menuPage=MenuPages.MainMenu;menuPage<=MenuPages.SelectLevel;menuPage++){//starts with Main and ends with select level
			guiManagers[menuPage].DisableGUI();
			continue;
		}
	}
	void SetPage(MenuPages menuPage){
			// Page changes within 0.3 s of the previous accepted one are dropped.
			if(clickTimer < minClickTimer){
				return;
			}
		currentComixPage=0;
		DeactivateGUIManagers();
		guiManagers[menuPage].EnableGUI();
		this.menuPage = menuPage;
		clickTimer = 0f;
	}

	void DisableLevelGlows(){
		for(int i=0;i<levelSlots.Length;i++){
			if(levelSlots[i]!=null){
				levelSlots[i].SetGlowActive(false);
			}
		}
	}

	//BUTTONS--
	public void OnSelectLevel(int levelNumber){
			Debug.Log("Pressed OnSelectLevel!="+levelNumber+" location= "+selectedLocation);
			// Taps on locked levels do nothing. An unlocked level is stored in LevelRegistry and
			// the game starts at once.
			if(!LevelRegistry.IsLevelLocked(selectedLocation,levelNumber)){
				Debug.Log("Level not locked!!");
				DisableLevelGlows();
				selectedLevel=levelNumber;
				levelSlots[levelNumber].SetGlowActive(true);
				LevelRegistry.SetSelectedLevel(selectedLocation,levelNumber);
				Debug.Log("@@selectedLocation=" +selectedLocation);
				OnStartGame();//end of level Select page click
			}

	}

	public void OnStartGame(){
		// Destroys the music object by the name it was created with in Init. The background bundle
		// name ends with the location number, so location 2 appends "2" to the BACKGROUND
		// constant.
		Destroy(GameObject.Find(menuMusic));
		Loader.AddAssetBundleToLoad(AssetBundleNames.BACKGROUND+selectedLocation);
		StoreRegistry.SetReturningFromStore(false);
		Loader.SetLoadLevel(LevelNames.game);
		
	}

	public void LoadComix(){
		Loader.SetLoadLevel(LevelNames.comix);
	}

	public void OnLoadZomBook(){
		// iPad also needs the iPad zombook bundle queued before the scene loads.
		if(DeviceTypes.GetDeviceType () == DeviceTypesList.Ipad){
			Loader.AddAssetBundleToLoad(AssetBundleNames.ZOMBOOK_IPAD);
		}
		Loader.SetLoadLevel(LevelNames.zombook);
	}

	public void SetIsSwiping(bool isSwiping){
	}
	
	public void UnlockDialog(int location){
		notEnoughCoinsDisplay = false;
		// If the previous location is still locked, only an informational box is shown. Otherwise
		// a purchase offer is shown and selectedBuyLocation is set for AttemptBuy.
		if(LevelRegistry.GetLocationLocked(location-1)){//if previous location is locked, dont open buy dialog
			GameObject dialogBoxPrefab = Resources.Load("DialogBox/MessageBox") as GameObject;
			GameObject dialogBox = Instantiate(dialogBoxPrefab,dialogBoxPosition.position,Quaternion.identity) as GameObject;
			DialogBox dialog = dialogBox.GetComponent<DialogBox>(); 
			dialog.transform.parent = dialogBoxPosition;
			dialog.Init("Store","You must unlock."+System.Environment.NewLine+" previous locations first!",gameObject);
			Debug.Log("You must unlock previous locations first!");

		}else{
			GameObject dialogBoxPrefab = Resources.Load("DialogBox/DialogBox") as GameObject;
			GameObject dialogBox = Instantiate(dialogBoxPrefab,dialogBoxPosition.position,Quaternion.identity) as GameObject;
			DialogBox dialog = dialogBox.GetComponent<DialogBox>();  
			dialog.transform.parent = dialogBoxPosition;
			dialog.Init("Store","Location is locked."+System.Environment.NewLine+" Unlock for "+System.Environment.NewLine+StoreRegistry.GetLocationCost(location)+" coins ?",gameObject);
			Debug.Log("location is locked! (offer to unlock)");
			selectedBuyLocation = location;
		}
	}

	public void OnSelectLocation(int location){
		// With a 0.3 tolerance, a press at smooth value 1.0 and a tap reading of 1.5 differ by
		// 0.5, so the tap counts as a drag and is ignored.
		if(Mathf.Abs(previousSwipeSmooth-levelSwipe.swipeCtrl.smoothValue)>minSmoothValue && !Loader.GetIsReturningFromGame()){
			return;
		}
		// A locked location opens the unlock dialog. An unlocked one becomes the selection,
		// switches to the level page and repaints the slots for it.
		if(LevelRegistry.GetLocationLocked(location)){
			UnlockDialog(location);
		}else if(!LevelRegistry.GetLocationLocked(location)){
			selectedLocation = location;
			Debug.Log("selectedLocation="+selectedLocation);
			SetPage(MenuPages.SelectLevel);
			UpdateSlotButtons(location);
		}
	}

	public void OnButtonMore(){
		Application.OpenURL("http://lorrino.example/");
	}

	void AttemptBuy(){
		Debug.Log("AttemptBuy");
		// When coins cover the cost, the location is unlocked, the cost is deducted by adding its
		// negative, and the buttons and coin text refresh. Otherwise the store prompt is shown and
		// flagged.
		if(CoinsManager.GetCoins()>=StoreRegistry.GetLocationCost(selectedBuyLocation)){
			Debug.Log("Buying location!");
			LevelRegistry.UnlockLocation(selectedBuyLocation);
			CoinsManager.AddCoins(-StoreRegistry.GetLocationCost(selectedBuyLocation));
			UpdateLocationButtons();
			
		}else{//not enough coins!
			notEnoughCoinsDisplay = true;
			GameObject dialogBoxPrefab = Resources.Load("DialogBox/DialogBox") as GameObject;
			GameObject dialogBox = Instantiate(dialogBoxPrefab,dialogBoxPosition.position,Quaternion.identity) as GameObject;
			DialogBox dialog = dialogBox.GetComponent<DialogBox>();  
			dialog.transform.parent = dialogBoxPosition;
			dialog.Init("Store"," Not enough coins!"+System.Environment.NewLine+" Would you like"+System.Environment.NewLine+" to purchase more "+System.Environment.NewLine+"at the store?",gameObject);
		}
	}

	void alertButtonClicked(string text){
		// Routes a dialog reply by comparing the button caption with "Unlock Level" or "Store".
		if(text==unlockLevelString){
			AttemptBuy();
		}
		if(text==goToStoreString){
			Loader.SetLoadLevel(LevelNames.store);
		}
	}
	
	public void OnButtonOk(){
		// OK means quit after a quit prompt. Otherwise it is either the purchase confirmation or,
		// after the not-enough-coins box, a jump to the store.
		if(quitDialog){
			Application.Quit();
		}else{
			if(!notEnoughCoinsDisplay){
				AttemptBuy();
			}else{
				Loader.SetLoadLevel(LevelNames.store);
			}
		}

	}

	public void OnButtonCancel(){
		quitDialog=false;
	}

	public void OnButtonUnlock(){
		UnlockDialog(currentOnScreenLocation);
	}

	public void OnButtonStore(){
		Loader.SetLoadLevel(LevelNames.store,false);
	}

	public void OnButtonGameCenter(){
	}

	public void OnButtonReset(){
		// Wipes every PlayerPrefs value and exits the application.
		PlayerPrefs.DeleteAll();
		Application.Quit();
	}

	public void OnButtonCoins(){
		// Developer-only button that adds 33000 coins.
		CoinsManager.AddCoins(33000);
	}

	public void OnButtonQuit(){
	}
}
