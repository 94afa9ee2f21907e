/*
 * Runs at launch: sets device and plist flags, targets 60 fps on iPhone, seeds first-run save
 * data, detects the device type, then loads the main menu; OnGUI draws any assigned texture full
 * screen.
 */
using UnityEngine;

public class StartupController : MonoBehaviour {

	public Texture2D texture;
	private string firstRunString = "FirstRun2s312ab";
	
	private int minRequiredVersion = 1;
	private string MIN_REQUIRED_VERSION = "MIN_REQUIRED_VERSION";
	void Start () {

		DeviceTypes.SetDeviceDeveloperVersion (false);
		PlistLoader.SetIsLocalPlist (true);
		
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			Application.targetFrameRate = 60;
		}

		// The flag reads true when missing, so the starter catapult, two weapons and first
		// location are granted once, then it is stored false.
		bool firstRun = PlayerPrefsX.GetBool (firstRunString, true);
		Debug.Log ("First run=" + firstRun);
		if (firstRun == true) {
			
			CatapultsRegistry.SetCatapultPurchased (0);
			CatapultsRegistry.SetCatapultSelected (0);
			
			WeaponsInfo.SetWeaponReached (WeaponTypes.Axe);
			WeaponsInfo.SetWeaponReached (WeaponTypes.Bomb);
			
			LevelRegistry.LockLevels ();
			LevelRegistry.UnlockLocation (0);
			
			PlayerPrefsX.SetBool (firstRunString, false);
			
		}

		DeviceTypes.DetermineDeviceType ();
		DeviceTypes.DetermineDeviceNewOld ();
		

		
		Loader.LoadMainMenu ();
	}
	
	void OnGUI(){
		if (texture) {
			GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), texture);
		}
	}
	
}
