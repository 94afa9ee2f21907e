/*
 * Holds one catapult's name, star rating, distance and price; only the price can change, through
 * SetCost, and GetPrice reports a reduced share of it.
 */
using System;

public class CatapultSpec
{
    private int distanceStars;
    private int price;
    private float distance;
    private string catapultName;

	public CatapultSpec (string catapultName, int distanceStars, float distance, int price)
	{
        this.catapultName = catapultName;
		this.distanceStars = distanceStars;
        this.distance = distance;
        this.price = price;
	}

    public int GetDistanceStars() {
        return distanceStars;
    }

    public float GetDistance()
    {
        return distance;
    }

    public void SetCost(int cost)
    {
        this.price = cost;
    }

    public int GetPrice()
    {
		// The result is 30% of the stored price, truncated toward zero: a price of 3000 returns
		// 900.
		int gettingPrice = this.price;
		gettingPrice = (int)(price * 0.3f);
        return gettingPrice;
    }

    public String GetCatapultName()
    {
        return catapultName;
    }
}
