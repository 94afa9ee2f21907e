/*
 * Loads the game's plist configuration and feeds it to the registries. On Start it either copies
 * the bundled resource to a file under persistentDataPath or, when the local flag is off,
 * downloads the file to that path. UpdateGameInfo then parses the file and sets up store, weapons
 * and catapults, plus level info in the game scene and the main menu in the menu scene.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class PlistLoader:MonoBehaviour {
	public Controllers controllers;
	public MainMenuController mainMenuController;
	public LevelInfo levelInfo;
	string xmlFileDirWWW = string.Empty;
	string xmlFileDirLocal = string.Empty;
	static string FILE_NAME = "FZ.plist";
	Hashtable plistHashTable;
	
	//prefs caching
	public static string IS_LOCAL_PLIST = "IS_LOCAL_PLIST";
	//local
	public static bool GetIsLocalPlist()
	{
		// Defaults to true, so the bundled copy is used until SetIsLocalPlist(false) is stored.
		return PlayerPrefsX.GetBool(PlistLoader.IS_LOCAL_PLIST, true);
	}
	
	public static void SetIsLocalPlist(bool isLocal)
	{
		PlayerPrefsX.SetBool(PlistLoader.IS_LOCAL_PLIST, isLocal);
	}
	
	string PLIST_DOWNLOADED= "PLIST_DOWNLOADED";
	//plist downloaded
	bool GetIsPlistDownloaded()
	{
		return PlayerPrefsX.GetBool(PLIST_DOWNLOADED, false);
	}
	void SetIsPlistDownloaded()
	{
		Debug.Log("Downloaded new plist!");
		PlayerPrefsX.SetBool(PLIST_DOWNLOADED, true);
	}
	
	public bool isGameScene = false;
	public bool isMainMenu = false;
	public bool forceDownload = false;

	void Start()
	{
		xmlFileDirWWW = "http://config.example/u/00000000/"+FILE_NAME;
		xmlFileDirLocal = Application.persistentDataPath + "/"+FILE_NAME;

		if(GetIsLocalPlist())
		{
			SaveLocalPlist();
		}
		else
		{
			StartCoroutine(DownloadPlist());
		}

	}

	void SaveLocalPlist()
	{
		Debug.Log("Saving local plist!");
		// The flag is set here too, so switching to remote later skips the download unless
		// forceDownload is set.
		SetIsPlistDownloaded();
		TextAsset txtAsset = (TextAsset)Resources.Load("Plist/FZ");
		Debug.Log(txtAsset.text);
		TextWriter textWriter = new StreamWriter(xmlFileDirLocal);
		textWriter.Write(txtAsset.text);
		textWriter.Close();

		UpdateGameInfo();
	}

	IEnumerator DownloadPlist()
	{
		// Downloads only when no copy has been marked as saved yet, or when forceDownload is set.
		if(!GetIsPlistDownloaded() || forceDownload)
		{
			Debug.Log("LoadInfo");
			WWW www = new WWW(xmlFileDirWWW);
			yield return www;
			if(www.error!=null && forceDownload)
			{
				Debug.Log(www.error);
			}
			// A failed download keeps the saved plist and the flag, so the next start tries again.
			if(www.error==null)
			{
				SetIsPlistDownloaded();
				TextWriter textWriter = new StreamWriter(xmlFileDirLocal);
				textWriter.Write(www.text);
				textWriter.Close();
			}
		}

		// A copy saved by an earlier run is still parsed when this download fails.
		if(GetIsPlistDownloaded())
		{
			UpdateGameInfo();
		}
	}

	void UpdateGameInfo()
	{
		Debug.Log("Updating game info!");
		PListManager.ParsePListFile(xmlFileDirLocal, ref plistHashTable);
		
		StoreRegistry.InitFromPlist(plistHashTable);

		if(isGameScene)
		{
			controllers.gameController.GenerateLevelInfo(plistHashTable);
		}
		WeaponsInfo.InitWeaponsFromPlist(plistHashTable);
		CatapultsRegistry.InitFromPlist(plistHashTable);

		// The main menu is initialised last, after the registries above hold the parsed data.
		if(isMainMenu)
		{
			mainMenuController.Init();
		}
	}
	
	public void DisplayHashTable(Hashtable hashtable) 
	{
		Debug.Log ("--------HASHTABLE --------------");
		
		foreach (DictionaryEntry entry in hashtable) 
		{
			Debug.Log ("entry.Key = " + entry.Key + " entry.Value = " + entry.Value); 
		}
	}
}
