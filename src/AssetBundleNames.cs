using UnityEngine;

/// <summary>
/// Asset bundle names. BACKGROUND is followed by the location number; OFFLINE_DIR is the
/// Resources folder that holds the offline copies.
/// </summary>
public static class AssetBundleNames
{
	public const string BACKGROUND = "Background";
	public const string MAIN_MENU = "MainMenu";
	public const string MAIN_MENU_IPAD = "MainMenuIpad";
	public const string ZOMBOOK_IPAD = "ZomBookIpad";
	public const string OFFLINE_DIR = "AssetBundlesExport/";
}
