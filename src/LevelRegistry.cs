/*
 * Keeps level and location locks, play progress, the selected level, rescued-squirrel records and
 * story texts. All state except the stories lives in PlayerPrefs under keys built from location
 * and level numbers. The stories live in an in-memory array that Init builds and that GetStory and
 * GetLevelStory read by the selected location and level. Every unlock passes through SaveProgress
 * and may move progress forward, while locking never moves it back. LockLevels and UnlockLevels
 * never change location flags.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Security.Cryptography;

/*level registry holds the level locks, progress, selected level and location, rescued squirrels and level text*/
public static class LevelRegistry
{	
	/*story in selected level*/
	private static string[ , ] levelsStories;

    /**
     * how many levels, in the registry
     */
    public static int levelNumer = 21;

	/*
	 * how many locations are there in the registry
	 */
	public static int locationsNumber = 5;

    /// <summary>
    /// These literals are the stored PlayerPrefs keys; changing one means previously saved values
    /// are no longer found.
    /// </summary>
    private static String selectedLevelString = "seletedLevel";
    private static String selectedLocationString = "seletedLocation";
    private static String isLockedString = "IsLocked";
    private static String levelsProgressString = "LevelsProgress";
    private static String locationProgressString = "LocationProgress";
    /// <summary>
    /// Location lock keys put this prefix first, e.g. "LocationLockedString3", unlike level keys,
    /// which start with the location number.
    /// </summary>
    private static String locationLockedString = "LocationLockedString";

    /*
     * String to handle savings for portrait levels
     */
    private static String rescuedSquirrelsRecordString = "rescuedSquirrelsRecordString";

	/*number of locations in the registry*/
    public static int GetLocationsNumber()
    {
        return locationsNumber;
    }

	public static void SetLocked ( int locationN, int LevelN, bool isLocked )
    {
        // The key joins location, literal and level, so location 1, level 12 gives "1IsLocked12",
        // and the separator keeps pairs from colliding.
        PlayerPrefsX.SetBool(locationN + isLockedString + LevelN, isLocked);

        if (!isLocked)
        {
            // Unlocking also advances the saved progress, as SaveProgress allows.
            SaveProgress(locationN, LevelN);
        }
    }

    public static void UnlockLocation(int locationN)
    {
        // Clears the location flag and unlocks its level 0, which may also advance progress to
        // (locationN, 0).
        PlayerPrefsX.SetBool(locationLockedString + locationN, false);
        SetLocked(locationN, 0, false);
    }

    public static bool GetLocationLocked(int locationN)
    {
        // Locations read as locked until UnlockLocation has stored false for them.
        return PlayerPrefsX.GetBool(locationLockedString + locationN, true);
    }

	public static bool GetLocked ( int locationN, int LevelN )
    {
        // Missing keys read as locked, so on a fresh install every level is locked.
        return PlayerPrefsX.GetBool(locationN + isLockedString + LevelN, true);
    }

    ///<sumamry>
    ///Locks all levels on all locations
    ///</sumamry>
    public static void LockLevels()
    {
        Debug.Log("Locking levels!");
        // Relocks all 5 × 21 levels without touching location flags or saved progress. Only the
        // final unlock of (0,0) calls SaveProgress, and that saves only when progress is still
        // (0,0).
        for (int i = 0; i < locationsNumber; i++)
        {
            for (int j = 0; j < levelNumer; j++)
            {
                SetLocked(i, j, true);
            }
        }

        //-------------Castle hack level-----------//
        SetLocked(0, 0, false);
    }

	public static void UnlockLevels()
	{
        // Unlocks in location-then-level order, so each SaveProgress call is at or past the
        // previous one and progress ends at (4, 20).
        for (int i = 0; i < locationsNumber; i++)
		{
			for ( int j = 0; j < levelNumer; j++ )
			{
				SetLocked( i, j, false );
			}
		}
	}

	public static void UnlockLocations()
	{
		// Each location also gets level 0 unlocked, so progress ends at (4, 0) unless it was
		// already further into location 4.
		for ( int i = 0; i < locationsNumber; i++ )
		{
			UnlockLocation( i );
		}
	}

    /// <summary>
    /// Returns progress of the game, this works in this particular way because not all of
    /// the levels on a location are required to be solved in order to go further on.
    /// This reflects progress of the player and determines the levels available to be played
    /// </summary>
    /// <returns>the saved progress location</returns>
    public static int GetProgressLocation()
    {
        // Both progress values default to 0, so a fresh save reads as location 0, level 0.
        return PlayerPrefs.GetInt(locationProgressString, 0);
    }

    public static int GetProgressLevel()
    {
        return PlayerPrefs.GetInt(levelsProgressString, 0);
    }

    private static void SaveProgress(int location, int level)
    {
        // A later location always saves, whatever its level; in the stored location the level must
        // be at or past the stored one.
        if (GetProgressLocation() < location || (GetProgressLocation() == location && GetProgressLevel() <= level))
        {
            // Worked case with (1,5) stored: (0,20) and (1,3) are ignored, while (1,7) and (2,0)
            // overwrite both values.
            PlayerPrefs.SetInt(levelsProgressString, level);
            // Only this method writes the progress keys, and it always writes them as one pair.
            PlayerPrefs.SetInt(locationProgressString, location);
        }
    }

	///<sumamry>
	///Returns the story text of the selected level
	///</sumamry>
	public static string GetStory()
	{
		// Requires Init first, since levelsStories stays null until then. The selected location
		// must be 0–4 and the level 0–20 to stay in bounds.
		return levelsStories[GetSelectedLocation(), GetSelectedLevel()];
	}



	///<sumamry>
	///Fills the story texts of all levels
	///</sumamry>
	//because of the downloadiing mechanism, this just needs to be done from scratch, everytime
	public static void Init()
	{
		string newline = Environment.NewLine;
		// Sized from the counts at call time; if levelNumer or locationsNumber change afterwards,
		// Init must run again before stories are read.
		levelsStories = new string[locationsNumber, levelNumer];

		//----------empty check-------------//
		for ( int i = 0; i < locationsNumber; i++ )
		{
			for ( int j = 0; j < levelNumer; j++ )
			{
				// Every cell starts as string.Empty, so levels without a story below return an
				// empty string rather than null.
				levelsStories[i, j] = string.Empty;
			}
        }

		//Waffel brothers- music band
		levelsStories[0, 1] = "The Waffle brothers originally started " + newline +
								
								"out as a rock group-" + newline +
								"unfortunately the rest " + newline +
								"of the forest critters were" + newline +
								" already into dubstep at the time.";
		
		// Indices are [location, level]. Each cell below is assigned only once, so the order of
		// the assignments does not change the result.
		levelsStories[0, 3] = "The Waffle brothers were called " + newline +
                                "'Cheat' and 'Fail' after the incidentwith" + newline +
                                " the horse, which is too graphic" + newline +
                                " to describe here.";

		levelsStories[0, 5] = "Plumpy McClane is Blue because of " + newline +
                                 "a prank by the Waffel Brothers- he " + newline +
                                 "locked them in a cave for " + newline +
                                 "the next week. The paint never" + newline +
                                 " washed off.";
        
        levelsStories[0, 7] = "'Cheat' the first waffle brother," + newline +
                                " will never talk about that" + newline +
                                " one incident in miami" + newline +
                                " with the peacock.";
		//Forest radio
		
		levelsStories[0, 9] = "Center for Disease Control (loudspeaker):" + newline +
								
								"Attention. Due to a " + newline +
								"buildup of natural gas all civilians " + newline +
								"are instructedto evacuate this area. " + newline +
								"Nothing to be worried about.";
		
		levelsStories[0, 13] = "Center for Disease Control" + newline +
								" (loudspeaker):" + newline +
								"We have to announce that there" + newline +
								"is indeed a viral outbreak, please" + newline +
								"remain calm until help arrives.";
		
		levelsStories[0, 15] = "Center for Disease Control " + newline +
								"(loudspeaker):" + newline +
								"All civilians evacuate the area, " + newline +
								"rescue zones are available " + newline +
								"near the north." + newline +
								"Shoot any animals or infected " + newline +
								"if you have the ammunition.";
		
		levelsStories[0, 17] = "Center for Disease Control " + newline +
								"(loudspeaker):" + newline +
								"The infected are approaching" + newline +
								" our center- we don't know if we " + newline +
								"will beable to hold out much longer.";

		levelsStories[0, 19] = "Center for Disease Control " + newline +
								"(loudspeaker):" + newline +
								"Currently under heavy attack- " + newline +
								"requesting immediate assistance!! " + newline +
								"**gunfire**";

		levelsStories[1, 3] = "Center for Disease Control" + newline +
								" (loudspeaker):" + newline +
								"**bwhhgrrr brainss!!!*** " + newline +
								" *bwghhhhh***  *static**";

		levelsStories[1, 5] = "Zombies:" + newline +
								"Hello Good sire! How bout" + newline +
								" a discourse?";

		levelsStories[1, 7] = "Might we importune you " + newline +
								"for a nice snack of thyself?" + newline +
								"Oh please good sire!";

		levelsStories[1, 9] = "Zombies:" + newline +
								"Suffer us not to hunger " + newline +
								"oh mr bunny! " + newline +
								"We beseech thee!";

		levelsStories[1, 13] = "Zombies:" + newline +
								"Darn these axe thignies" + newline +
								" really hurt.";
		
		levelsStories[4, 5] = "Zombies:" + newline +
								"Mirror Mirror on the wall," + newline +
								" who'sthe " + newline +
								"m brrRRAINSNSS!!!!";
		
		levelsStories[1, 19] = "Zombie Chompsky: " + newline +
							"As soon as questions" + newline +
							" of will or decision or reason or" + newline +
							" choice of action arise, human " + newline +
							"science is at a loss???. " + newline +
							"for BRAINS!!!";

		levelsStories[2, 3] = "Zombie Chompsky: Censorship " + newline +
								"is never over for those " + newline +
								"who have experienced it. " + newline +
								"It is a brand on the imagination" + newline +
								" that affects the individual who has suffered it" + newline +
								", forever. Especially when it " + newline +
								"concerns brains!";

		levelsStories[2, 5] = "Plumy McClane's teachings #1: " + newline +
								" Never underestimate a sandwich.";
		
		levelsStories[4, 13] = "Plumy McClane's teachings #2: " + newline +
								" Study the past if you would define" + newline +
								" the future.";
		
		levelsStories[2, 9] = "Plumy McClane's teachings #3:  In war," + newline +
								" there are no those that are right, " + newline +
								"only those that are left.";
		
		levelsStories[2, 13] = "Plumy McClane's teachings #4:" + newline +
								" What the superior " + newline +
								"man seeks is in himself; what the" + newline +
								" small man seeks is in others.";
		
		levelsStories[2, 15] = "Plumy McClane's teachings #5:" + newline +
								" Thou shalt respect me!" + newline +
								" O for who do not respect me" + newline +
								"shall knash their teeth in the forest" + newline +
								" underworld.";

		levelsStories[2, 17] = "Plumy McClane's teachings #6: " + newline +
								"What the superior man seeks is in himself;" + newline +
								" what the small man seek" + newline +
								"s is in others.";

		levelsStories[2, 19] = "Plumy McClane's teachings #7: " + newline +
								"Study the past " + newline +
								"if you would define the future.";
		
		levelsStories[3, 3] = "Plumy McClane's teachings #8: " + newline +
								"A sandwich, though tasty," + newline +
								" does not possess an intellect.";
		
		levelsStories[3, 5] = "Plumy McClane's teachings #9:" + newline +
								" By nature, men are nearly alike; " + newline +
								"by practice, they get to be " + newline +
								"wide apart.";
		
		levelsStories[3, 7] = "Plumy McClane's teachings #10:" + newline +
								"Fine words and an insinuating " + newline +
								"appearance are seldom associated " + newline +
								"with true virtue.";

		levelsStories[4, 19] = "Plumy McClane's teachings #11:" + newline +
								"Steal a mans sandwich" + newline +
								" and he shalt distrust you until you" + newline +
								" bring him a new one.";
		
		levelsStories[3, 13] = "Plumy McClane's teachings #12:" + newline +
								"Have no friends " + newline +
								"not equal to yourself.";
		
		levelsStories[3, 15] = "Plumy McClane's teachings #13:" + newline +
								"A sandwich cannot walk " + newline +
								"unless under specific conditions";

		levelsStories[3, 17] = "Plumy McClane's teachings #14:" + newline +
								"He who speaks without modesty" + newline +
								" will find it difficult to make" + newline +
								" his words good.";
		
		levelsStories[3, 19] = "Plumy McClane's teachings #15:" + newline +
								"yonder the forest o what great " + newline +
								"folly lies, pulchritudinous are not" + newline +
								" these lands?";
		
		// This is the only even-numbered level given a story; every other entry uses an odd level.
		levelsStories[4, 4] = "Plumy McClane's teachings #16:" + newline +
								"He with whom neither slander that " + newline +
								"gradually soaks into the mind," + newline +
								" nor statements that " + newline +
								"startle like a wound in the flesh, are" + newline +
								" successful may be called " + newline +
								"intelligent indeed.";
	}

	public static bool IsLevelLocked ( int location, int level )
	{
        // Same value as GetLocked: true unless that level was explicitly unlocked.
        return GetLocked(location, level);
	}

	public static void UnlockLevel ( int location, int level )
	{
        // Goes through SetLocked, so it may also advance saved progress.
        SetLocked(location, level, false);
	}

    /*
     * A save that is portrait level-specific. 
     */
	public static int GetRescuedSquirrels ( int location, int level )
	{
		// The key is prefix + location + level with no separator, so (1,12) gives
		// "rescuedSquirrelsRecordString112". Because locations 0–4 are one digit, valid pairs stay
		// distinct. LevelInfo.SetRescuedSquirrelsRecord writes the same prefix followed by
		// background and level numbers.
		return PlayerPrefs.GetInt( rescuedSquirrelsRecordString + location + level, 0 );
	}

	/*
	 * A save that is portrait level-specific. 
	 */
	public static void SetRescuedSquirrels ( int location, int level, int squirrelsAmount )
	{
		Debug.Log( "Saving=" + rescuedSquirrelsRecordString + location + level + "=" + squirrelsAmount );
		PlayerPrefs.SetInt( rescuedSquirrelsRecordString + location + level, squirrelsAmount );
	}

	/*This is the current selected level, using this, we can determine 
	 * what level game to launch etc*/
    public static void SetSelectedLevel(int location, int levelNumber)
	{
        // Writes level and location as a pair; SetSelectedLocation alone leaves the stored level
        // unchanged.
        PlayerPrefs.SetInt(selectedLevelString, levelNumber);
        PlayerPrefs.SetInt(selectedLocationString, location);
        Debug.Log("---> setting selected location=" + location);
    }

	public static int GetSelectedLevel()
    {
        // GetInt without a default returns 0 for a missing key, matching the explicit 0 in
        // GetLevelStory.
        return PlayerPrefs.GetInt(selectedLevelString);
    }

	public static int GetSelectedLocation()
    {
        return PlayerPrefs.GetInt(selectedLocationString);
    }

    public static void SetSelectedLocation ( int locationNumber )
    {
        PlayerPrefs.SetInt(selectedLocationString, locationNumber);
	}

	///<sumamry>
	///Returns the story text of the selected level, as GetStory does
	///</sumamry>
	public static string GetLevelStory()
	{
		// Needs Init first; selected values outside the array bounds throw
		// IndexOutOfRangeException.
		int level = PlayerPrefs.GetInt( selectedLevelString, 0 );
		int location = PlayerPrefs.GetInt( selectedLocationString, 0 );
		return levelsStories[location, level];
	}

	public static bool LevelExists ( int location, int levelN )
	{
		// Only upper bounds are tested: (4,20) exists, while (5,0) and (0,21) do not.
		if ( ( location > locationsNumber - 1 ) || ( levelN > levelNumer - 1 ) )
		{
			return false;
		}
		else
		{
			return true;
		}
	}
}
