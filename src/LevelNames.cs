/*
 * Twelve shared name strings read by other code. The fields are not readonly, so any assignment
 * changes them for every reader.
 */
using System;

public static class LevelNames
{
    public static String game = "Game";
	public static String mainMenu = "MainMenu";
	public static String startup = "Startup";
	public static String loader = "Loader";
	public static String comix = "Comix";
	public static String zombook = "Zombook";
	public static String store = "Store";
	public static String assetUnloader = "AssetUnloader";
	public static String lorriNo = "LorriNo";
	public static String forestZombiesSplash = "ForestZombiesSplash";
	public static String assetsDownloader = "AssetsDownloader";
	public static String downloadFailed = "DownloadFailed";
}
