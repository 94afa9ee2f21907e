using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Loads the scenes and keeps the asset bundles that are loaded. The returning-from-game flag is
/// saved, like the store's returning flag, and stays set until a load sets it again or
/// SetReturningFromGameFalse clears it.
/// </summary>
public static class Loader
{
	static string RETURNING_FROM_GAME = "RETURNING_FROM_GAME";
	static List<string> assetBundlesToLoad = new List<string>();
	static List<AssetAndName> assetBundles = new List<AssetAndName>();

	/// <summary>
	/// Leaves the returning-from-game flag as it is.
	/// </summary>
	public static void SetLoadLevel(string levelName)
	{
		Application.LoadLevel(levelName);
	}

	public static void SetLoadLevel(string levelName, bool returningFromGame)
	{
		PlayerPrefsX.SetBool(RETURNING_FROM_GAME, returningFromGame);
		SetLoadLevel(levelName);
	}

	public static void LoadMainMenu()
	{
		SetLoadLevel(LevelNames.mainMenu);
	}

	public static void LoadMainMenu(bool returningFromGame)
	{
		SetLoadLevel(LevelNames.mainMenu, returningFromGame);
	}

	public static bool GetIsReturningFromGame()
	{
		return PlayerPrefsX.GetBool(RETURNING_FROM_GAME, false);
	}

	public static void SetReturningFromGameFalse()
	{
		PlayerPrefsX.SetBool(RETURNING_FROM_GAME, false);
	}

	/// <summary>
	/// Queues the name of a bundle that the next scene needs.
	/// </summary>
	public static void AddAssetBundleToLoad(string assetBundleName)
	{
		assetBundlesToLoad.Add(assetBundleName);
	}

	public static void AddAssetBundleToList(string assetBundleName, AssetBundle assetBundle)
	{
		assetBundles.Add(new AssetAndName(assetBundle, assetBundleName));
	}

	/// <summary>
	/// The loaded bundle of that name, or null when none is loaded.
	/// </summary>
	public static AssetBundle GetAssetBundle(string assetBundleName)
	{
		foreach (AssetAndName assetAndName in assetBundles)
		{
			if (assetAndName.name == assetBundleName)
			{
				return assetAndName.assetBundle;
			}
		}
		return null;
	}

	/// <summary>
	/// Unloads the held bundles but keeps the objects already loaded from them.
	/// </summary>
	public static void UnloadBundles()
	{
		Unload(false);
	}

	/// <summary>
	/// Unloads the held bundles together with every object loaded from them.
	/// </summary>
	public static void DestroyAll()
	{
		Unload(true);
	}

	static void Unload(bool unloadAllLoadedObjects)
	{
		foreach (AssetAndName assetAndName in assetBundles)
		{
			assetAndName.assetBundle.Unload(unloadAllLoadedObjects);
		}
		assetBundles.Clear();
	}
}
