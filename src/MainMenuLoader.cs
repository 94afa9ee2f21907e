/*
 * Loads the main menu prefab from Resources at OFFLINE_DIR + name + "/" + name and instantiates it
 * at the prefab's own position.
 */
using UnityEngine;

public class MainMenuLoader : MonoBehaviour {
	
	AssetBundle assetBundle;

	// Use this for initialization
	public void Start () {
		string menuName = AssetBundleNames.MAIN_MENU;
		string menuPrefabName=AssetBundleNames.OFFLINE_DIR+menuName+"/"+menuName;
		Debug.Log(menuPrefabName);
		GameObject loadedMenu= Resources.Load(menuPrefabName)as GameObject;
		Debug.Log(loadedMenu);
		Instantiate(loadedMenu);
	}
}
