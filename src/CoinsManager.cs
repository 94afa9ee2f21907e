/*
 * Keeps the coin balance in PlayerPrefs under one key, reading 0 when unset; AddCoins reads, adds
 * and writes back.
 */
using UnityEngine;

public static class CoinsManager {

	static string coinsString = "Coins";

	public static int GetCoins()
	{
		return PlayerPrefs.GetInt (coinsString, 0);
	}

	public static void AddCoins(int amount)
	{
		int currentCoins = PlayerPrefs.GetInt (coinsString, 0);

		currentCoins += amount;

		PlayerPrefs.SetInt (coinsString, currentCoins);
	}

	public static void SetCoins(int amount)
	{
		PlayerPrefs.SetInt (coinsString, amount);
	}
}
