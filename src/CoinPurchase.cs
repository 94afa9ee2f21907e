/*
 * Holds a coin amount and its dollar price, set only through the constructor.
 */
using UnityEngine;

public class CoinPurchase{

	int coinsAmount;
	float priceDollars;

	public CoinPurchase(int coinsAmount, float priceDollars)
	{
		this.coinsAmount = coinsAmount;
		this.priceDollars = priceDollars;
	}

	public int GetCoinsAmount()
	{
		return coinsAmount;
	}

	public float GetPriceDollars()
	{
		return priceDollars;
	}
}
