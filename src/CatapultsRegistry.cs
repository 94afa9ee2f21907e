using System;
using System.Linq;
using System.Collections;
using UnityEngine;

/// <summary>
/// Catapults are indexed 0 to 2 in GUI order; stats live in memory while selection and purchase
/// state live in player prefs.
/// </summary>
public static class CatapultsRegistry
{

    /*Catapults designers(maya guys) and gui script team reference*/
    private static CatapultSpec[] _catapultSpec = new CatapultSpec[3];
    /// <summary>
    /// Must not exceed the array length, or InitFromPlist and callers will index past the end.
    /// </summary>
    private static int catapultsAmount = 3;
    private static String catapultPurchasedString = "CatapultPurchased";
    private static String catapultSelectedString = "CatapultSelected";

    /// <summary>
    /// Defaults used until InitFromPlist overrides the costs; names, stars and range are never
    /// replaced.
    /// </summary>
    static CatapultsRegistry()
    {
		String newline = "\n";
		newline = Environment.NewLine;
        _catapultSpec[0] = new CatapultSpec("Ye good ole" + newline + " catapult", 3, 0.7f, 3000);
		_catapultSpec[1] = new CatapultSpec("Siege Master", 4, 0.85f, 5000);
		_catapultSpec[2] = new CatapultSpec("The Marauder", 5, 1.0f, 11900);
	}

    /// <summary>
    /// The plist list must hold at least catapultsAmount boxed ints, or the cast or index throws.
    /// </summary>
    public static void InitFromPlist ( Hashtable plistHashTable )
	{
		ArrayList catapultsCosts = (ArrayList)plistHashTable[PlistCategories.CATAPULTS_COSTS];

		for ( int i = 0; i < catapultsAmount; i++ )
		{
			// Overwrites only the cost; GetPrice still returns 30% of it.
			_catapultSpec[i].SetCost( (int)catapultsCosts[i] );
		}
	}
	/**
	 * returns catapult number
	 */
    public static int GetCatapultSelected()
    {
        // Defaults to catapult 0 when nothing has been saved.
        return PlayerPrefs.GetInt(catapultSelectedString, 0);
    }

	/**
	 * checks if a given catapult is selected
	 */
    public static bool IsCatapultSelected(int catapultNumber)
    {
        // A fresh install reports catapult 0 as selected.
        return PlayerPrefs.GetInt(catapultSelectedString, 0) == catapultNumber ? true : false;
    }

	/*
	 * sets catapultNumber as the selected catapult to be used
	 */
    public static void SetCatapultSelected(int catapultNumber)
    {
        PlayerPrefs.SetInt(catapultSelectedString, catapultNumber);
    }

	/*
	 * 0 = catapult1, 1 = catapult2, 2 = catapult3 (order as in gui)
	 * pre-condition: catapultNumber is from 0-2
	 * returns true if the catapult was purchased
	 */
    public static bool GetCatapultPurchased(int catapultNumber)
    {
        // The key is the prefix plus the index, for example "CatapultPurchased1".
        return PlayerPrefsX.GetBool(catapultPurchasedString + catapultNumber, false);
    }

    /*
     * 0 = catapult1, 1 = catapult2, 2 = catapult3 (order as in gui)
     * pre-condition: catapultNumber is from 0-2
     * marks the catapult as purchased.
     */
    public static void SetCatapultPurchased(int catapultNumber)
    {
        PlayerPrefsX.SetBool(catapultPurchasedString + catapultNumber, true);
    }

    public static CatapultSpec GetCatapultSpec(int catapultNumber)
    {
        // Throws for indexes outside 0 to 2.
        return _catapultSpec[catapultNumber];
    }
	
	/*
	 * number of catapults, in the registry
	 */
	public static int GetCatapultsAmount()
	{
		return catapultsAmount;
	}

    public static float GetCatapultRange(int catapultNumber)
    {
        // A range multiplier from 0.7 to 1.0 for the default catapults.
        return _catapultSpec[catapultNumber].GetDistance();
    }
}
