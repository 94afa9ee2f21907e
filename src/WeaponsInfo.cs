/*
 * Holds static per-weapon data keyed by WeaponTypes, plus per-weapon unlock flags. The static
 * constructor fills fixed tables for location, catapult burning and tutorial text.
 * InitWeaponsFromPlist fills damage, reload time, explosion range and explosion damage from a
 * parsed plist Hashtable. The getters only index these dictionaries, so each throws
 * KeyNotFoundException for a weapon that was never added. Unlock flags are not held in memory;
 * they are read and written through PlayerPrefsX under one key per weapon.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class WeaponsInfo {
	
	/// <summary>
	/// The weapon's enum name is appended to this prefix, so Axe is stored under
	/// "WeaponReachedAxe".
	/// </summary>
	private const string weaponReachedString = "WeaponReached";
	/// <summary>
	/// Exclusive upper bound for the loops that step through WeaponTypes with ++ starting from Axe.
	/// Every value from Axe up to BurningAccordeon (20) needs a location entry, or
	/// GetWeaponOnLocation throws KeyNotFoundException.
	/// </summary>
	private const int weaponTypesEnd = 21;
	/// <summary>
	/// _weaponDamage, _weaponReloadTimes, _weaponExplosionRange and _weaponExplosionDamage stay
	/// empty until InitWeaponsFromPlist runs. The other three are filled by the static constructor.
	/// </summary>
	private static Dictionary<WeaponTypes, int> _weaponDamage;
	private static Dictionary<WeaponTypes, bool> _isBurningInCatapult;
	private static Dictionary<WeaponTypes, String> _weaponsTutorialText;
	private static Dictionary<WeaponTypes, int> _weaponReloadTimes; 
	private static Dictionary<WeaponTypes, int> _weaponExplosionRange;
	private static Dictionary<WeaponTypes, int> _weaponExplosionDamage;
	private static Dictionary<WeaponTypes, WeaponLocation> _weaponsLocations;
	
	/// <summary>
	/// This runs once, before any static member is first used, so the location, burning and text
	/// tables are ready before any getter runs.
	/// </summary>
	static WeaponsInfo ()
	{
		_weaponReloadTimes = new Dictionary<WeaponTypes, int>();
		_weaponExplosionRange = new Dictionary<WeaponTypes, int>();
		_weaponExplosionDamage = new Dictionary<WeaponTypes, int>();
		
		// Environment.NewLine is "\r\n" on Windows and "\n" elsewhere, so the line breaks in the
		// tutorial text depend on the running platform.
		String newLine = Environment.NewLine;
		_weaponDamage = new Dictionary<WeaponTypes, int> ();
		_isBurningInCatapult = new Dictionary<WeaponTypes, bool> ();
		
		_weaponsTutorialText = new Dictionary<WeaponTypes, string>();
		_weaponsLocations = new Dictionary<WeaponTypes, WeaponLocation>();
		
		// None is given (-1, -1). GetWeaponOnLocation never tests it because its loop starts at
		// Axe.
		_weaponsLocations[WeaponTypes.None] = new WeaponLocation(-1 , -1);
		_weaponsLocations[WeaponTypes.Axe] = new WeaponLocation(0 , 0);
		_weaponsLocations[WeaponTypes.Bomb] = new WeaponLocation(0, 4);
		_weaponsLocations[WeaponTypes.GoldenBomb] = new WeaponLocation(2, 10);
		// Mine gets the same pair as Axe, (0, 0). When both match, GetWeaponOnLocation returns
		// whichever has the lower enum value.
		_weaponsLocations[WeaponTypes.Mine] = new WeaponLocation(0, 0);
		_weaponsLocations[WeaponTypes.Rock] = new WeaponLocation(0, 19);
		_weaponsLocations[WeaponTypes.Suriken] = new WeaponLocation(1, 0);
		_weaponsLocations[WeaponTypes.Accordeon] = new WeaponLocation(1, 4);
		_weaponsLocations[WeaponTypes.Dynamite] = new WeaponLocation(1, 8);
		_weaponsLocations[WeaponTypes.BurningAxe]  = new WeaponLocation(1 , 12);
		_weaponsLocations[WeaponTypes.Granade] = new WeaponLocation(1, 16);
		_weaponsLocations[WeaponTypes.DoubleAxe]  = new WeaponLocation(1, 18);
		_weaponsLocations[WeaponTypes.Molotov] = new WeaponLocation(2, 4);
		_weaponsLocations[WeaponTypes.Torch]  = new WeaponLocation(0 , 8);
		_weaponsLocations[WeaponTypes.TNT] = new WeaponLocation(2, 12);	
		_weaponsLocations[WeaponTypes.Anvil] = new WeaponLocation(2, 14);
		_weaponsLocations[WeaponTypes.BurningDoubleAxe]  = new WeaponLocation(2 , 18);
		_weaponsLocations[WeaponTypes.SawBlade] = new WeaponLocation(3 , 4);
		// This is Accordeon's second assignment. The indexer replaces the earlier (1, 4), so its
		// location is (3, 8).
		_weaponsLocations[WeaponTypes.Accordeon] = new WeaponLocation(3, 8);
		_weaponsLocations[WeaponTypes.DynamitePack] = new WeaponLocation(3, 12);	
		_weaponsLocations[WeaponTypes.BurningRock] = new WeaponLocation(3,14);
		_weaponsLocations[WeaponTypes.BurningAccordeon] = new WeaponLocation(3, 18);
		
		// Five weapons are true here: BurningAxe, Torch, BurningDoubleAxe, BurningRock and
		// BurningAccordeon.
		_isBurningInCatapult[WeaponTypes.None] = false;
		_isBurningInCatapult[WeaponTypes.Axe] = false;
		_isBurningInCatapult[WeaponTypes.Bomb] = false;
		_isBurningInCatapult[WeaponTypes.GoldenBomb] = false;
		_isBurningInCatapult[WeaponTypes.Mine] = false;
		_isBurningInCatapult[WeaponTypes.Rock] = false;
		_isBurningInCatapult[WeaponTypes.Suriken] = false;
		_isBurningInCatapult[WeaponTypes.Accordeon] = false;
		_isBurningInCatapult[WeaponTypes.Dynamite] = false;
		_isBurningInCatapult[WeaponTypes.BurningAxe] = true;
		_isBurningInCatapult[WeaponTypes.Granade] = false;
		_isBurningInCatapult[WeaponTypes.DoubleAxe] = false;
		_isBurningInCatapult[WeaponTypes.Molotov] = false;
		_isBurningInCatapult[WeaponTypes.Torch] = true;
		_isBurningInCatapult[WeaponTypes.TNT] = false;	
		_isBurningInCatapult[WeaponTypes.Anvil] = false;
		_isBurningInCatapult[WeaponTypes.BurningDoubleAxe] = true;
		_isBurningInCatapult[WeaponTypes.SawBlade] = false;
		_isBurningInCatapult[WeaponTypes.Accordeon] = false;
		_isBurningInCatapult[WeaponTypes.DynamitePack] = false;	
		_isBurningInCatapult[WeaponTypes.BurningRock] = true;
		_isBurningInCatapult[WeaponTypes.BurningAccordeon] = true;
		
		// None has an entry, so GetTutorialText(None) returns an empty string instead of throwing.
		_weaponsTutorialText[WeaponTypes.None] = String.Empty;
		_weaponsTutorialText[WeaponTypes.Axe] = "Use The Axe to " + newLine + "impail zombies!";
		_weaponsTutorialText[WeaponTypes.Bomb] = "The bomb will detonate " + newLine + "after a 5 second " + newLine + "countdown";
		_weaponsTutorialText[WeaponTypes.GoldenBomb] = "You now have the" + newLine +" golden bomb!";
		_weaponsTutorialText[WeaponTypes.Mine] = "The mine will remain " + newLine + "indle until a zombie " + newLine + "stumbles upon it";
		_weaponsTutorialText[WeaponTypes.Rock] = "Rocks will slow " + newLine + "the zombies down";
		_weaponsTutorialText[WeaponTypes.Suriken] = "The suriken is only " + newLine + "effective against " + newLine + "the head region";
		_weaponsTutorialText[WeaponTypes.Accordeon] = "Accordeons. Don't " + newLine + "eat them. ";
		_weaponsTutorialText[WeaponTypes.Dynamite] = "You now have access " + newLine + "to the dynamite!";
		_weaponsTutorialText[WeaponTypes.BurningAxe] = "Like a regular" + newLine + " axe.. but aflame!";
		_weaponsTutorialText[WeaponTypes.Granade] = "You now have " + newLine + "access to granades";
		_weaponsTutorialText[WeaponTypes.DoubleAxe] = "The double axe is" + newLine + " more deadly " + newLine + "than regular axes";
		_weaponsTutorialText[WeaponTypes.Molotov] = "You now have access " + newLine +"to the molotov cocktail";
		_weaponsTutorialText[WeaponTypes.Torch] = "Torches - perfect" + newLine + " for setting zombies" + newLine + " aflame";
		_weaponsTutorialText[WeaponTypes.TNT] = "Will explode upon" + newLine + " impact with zombies";	
		_weaponsTutorialText[WeaponTypes.Anvil] = "Can be used to crush" + newLine + " and slow down zombies";
		_weaponsTutorialText[WeaponTypes.BurningDoubleAxe] = "Like a double " + newLine + "axe.. but aflame!";
		_weaponsTutorialText[WeaponTypes.SawBlade] = "Effective for " + newLine + "decapitating zombies";
		_weaponsTutorialText[WeaponTypes.DynamitePack] = "Boom.";	
		_weaponsTutorialText[WeaponTypes.BurningRock] = "Slows down zombies " + newLine + "and sets them aflame";
		_weaponsTutorialText[WeaponTypes.BurningAccordeon] = "Burning accordeons- " + newLine + "the ultimate anti-zombie " + newLine + "defense";
	}
	
	/// <summary>
	/// Reads plistHashTable[PlistCategories.WEAPONS] as a Hashtable of weapon names to Hashtables
	/// holding int "Damage", "WeaponReloadTimes", "WeaponExplosionRange" and "WeaponExplosionDamage". Enum.Parse is
	/// case-sensitive and throws ArgumentException for a name that is not in WeaponTypes. The (int)
	/// casts are unboxing casts, so a missing key, or a value boxed as another numeric type,
	/// throws. Call this before GetDamage, GetReloadTime, GetExplosionRange or GetExplosionDamage. Those throw
	/// KeyNotFoundException for any weapon the plist did not list.
	/// </summary>
	public static void InitWeaponsFromPlist(Hashtable plistHashTable){
		// If the category is absent, the cast yields null and the foreach throws
		// NullReferenceException.
		Hashtable weaponsTable = (Hashtable) plistHashTable[PlistCategories.WEAPONS];
		
		foreach (DictionaryEntry weaponEntry in weaponsTable) {
			String weaponString = weaponEntry.Key.ToString();
			WeaponTypes weapon = (WeaponTypes) Enum.Parse(typeof(WeaponTypes),weaponString);
			// The inner table is fetched again by the key's string form, which finds the same
			// entry when the plist keys are strings.
			Hashtable weaponValuesHashTable = (Hashtable)weaponsTable[weaponString];
			
			// These are indexer writes, so calling the method again overwrites earlier values
			// instead of throwing.
			_weaponDamage[weapon] = ((int)weaponValuesHashTable["Damage"]);
			 _weaponReloadTimes[weapon]  = ((int) weaponValuesHashTable["WeaponReloadTimes"]);
			 _weaponExplosionRange[weapon] =  ((int) weaponValuesHashTable["WeaponExplosionRange"]);
			 _weaponExplosionDamage[weapon] =  ((int) weaponValuesHashTable["WeaponExplosionDamage"]);
			// This runs on every pass and overrides any reload time the plist gives None. After a
			// non-empty table, GetReloadTime(None) returns 1. With an empty table, None gets no
			// entry and that call throws.
			_weaponReloadTimes [WeaponTypes.None] = 1;
			
		}
	}
	
	/// <summary>
	/// The key format matches SetWeaponReached. Renaming an enum member changes its key, so a flag
	/// stored under the old name is no longer found.
	/// </summary>
	public static bool GetWeaponReached(WeaponTypes weapon)
	{
		return PlayerPrefsX.GetBool(weaponReachedString + weapon, false);
	}
	
	public static void SetWeaponReached(WeaponTypes weapon)
	{
		PlayerPrefsX.SetBool(weaponReachedString + weapon, true);
	}
	
	public static void UnlockAllWeapons()
	{
		// The loop relies on consecutive enum values from Axe through 20, and None is never
		// marked.
		for(WeaponTypes weapon = WeaponTypes.Axe;(int)weapon<weaponTypesEnd;weapon++)
		{
			SetWeaponReached(weapon);
		}	
	}
	
	public static bool WeaponExistsOnLocation(WeaponTypes weapon, int location, int level)
	{
		// Throws KeyNotFoundException for any weapon without an entry in the static constructor.
		if (_weaponsLocations[weapon].ExistsOnLocation(location, level))
		{
			return true;
		}
		return false;
	}
	
	public static WeaponTypes GetWeaponOnLocation(int location, int level)
	{
		// Weapons are tested in ascending enum order and the first match wins. If nothing matches,
		// the method returns None.
		for(WeaponTypes weapon = WeaponTypes.Axe;(int)weapon<weaponTypesEnd;weapon++)
		{
			if (_weaponsLocations[weapon].MatchesLocation(location, level))
			{
				return weapon;
			}
		}
		return WeaponTypes.None;
	}
	
	/// <summary>
	/// This reads a table filled by the static constructor, so it works before
	/// InitWeaponsFromPlist.
	/// </summary>
	public static String GetTutorialText(WeaponTypes weaponType)
	{
		return _weaponsTutorialText[weaponType];
	}
	
	public static int GetDamage(WeaponTypes weaponType)
	{
		return _weaponDamage [weaponType];
	}
	
	public static bool GetIsBurningInCatapult(WeaponTypes weaponType)
	{
		return _isBurningInCatapult[weaponType];
	}

	public static int GetReloadTime (WeaponTypes weaponType)
	{
		return _weaponReloadTimes [weaponType];
	}

	public static int GetExplosionRange (WeaponTypes weaponType)
	{
		return _weaponExplosionRange[weaponType];
	}
	
	public static int GetExplosionDamage (WeaponTypes weaponType)
	{
		return _weaponExplosionDamage[weaponType];
	}
}
