/*
 * Holds the store's static catalogue of weapon names, star levels and costs, coin packs, and
 * location names and costs, plus purchase and store-return flags kept in PlayerPrefsX.
 * InitFromPlist must run before the weapon and location-name getters are used, because it calls
 * Init to build those tables and then overwrites weapon and location costs with plist values.
 * Callers read entries by WeaponTypes value or by index.
 */
using System.Collections;
using System.Collections.Generic;

public class StoreRegistry 
{
	private static Dictionary<WeaponTypes,StoreWeapon> _storeWeapons;
	private static CoinPurchase[] _coinPurchases;
	private static string[] locationsNames;
	private static int[] locationsCost;

	private static string weaponPurchasedString="WeaponPurchased";
	private static int coinPurchasesAmount=5;
	private static int locationsAmount=5;

	private static string RETURNING_FROM_STORE = "RETURNING_FROM_STORE";

	public static bool GetReturningFromStore(){
		return PlayerPrefsX.GetBool(RETURNING_FROM_STORE,false);
	}

	public static void SetReturningFromStore(bool isReturning){
		PlayerPrefsX.SetBool(RETURNING_FROM_STORE,isReturning);	
	}

	/// <summary>
	/// Location costs are allocated first, Init then rebuilds the default tables, and the plist
	/// costs are applied last; values from any earlier call are lost because Init recreates the
	/// dictionary.
	/// </summary>
	public static void InitFromPlist(Hashtable plistHashTable)
	{
	   locationsCost=new int[locationsAmount];
	   Init();

	   Hashtable weaponsHashTable=(Hashtable) plistHashTable[PlistCategories.WEAPONS];
	   Hashtable locationsHashTable=(Hashtable)plistHashTable[PlistCategories.LOCATIONS];

	   foreach ( DictionaryEntry entry in weaponsHashTable ) 
	   {
			string weaponString=entry.Key.ToString();
			// Each key must name a WeaponTypes member that Init registers, or the parse or the
			// dictionary lookup throws.
			WeaponTypes weaponType=(WeaponTypes) System.Enum.Parse(typeof(WeaponTypes),weaponString);
			Hashtable weaponHashTable=(Hashtable) weaponsHashTable[weaponString];
			// The plist Cost value must be a boxed int for this cast to succeed.
			_storeWeapons[weaponType].SetCoins( (int) weaponHashTable["Cost"]);
	   }

		for(int i=0;i<locationsAmount;i++)
		{
			// Expects entries Location0 to Location4, each holding an int Cost.
			Hashtable location=(Hashtable)locationsHashTable["Location"+i];
			locationsCost[i]= (int) location["Cost"];
		}
	}

 	private static void Init()
	{
		// The newline splits long display names over two lines.
		string newLine=System.Environment.NewLine;

		_storeWeapons=new Dictionary<WeaponTypes, StoreWeapon>();
		// Constructor arguments are display name, star level and default coin cost.
		_storeWeapons[WeaponTypes.None]=new StoreWeapon("None",0,0);

		//Level 1
		_storeWeapons[WeaponTypes.Axe]=new StoreWeapon("Axe",1,0);
		_storeWeapons[WeaponTypes.Suriken]=new StoreWeapon("Suriken",1,30);
		_storeWeapons[WeaponTypes.Mine]=new StoreWeapon("Mine",1,0);
		_storeWeapons[WeaponTypes.Bomb]=new StoreWeapon("Bomb",1,50);
		_storeWeapons[WeaponTypes.Rock]=new StoreWeapon("Rock",1,150);

		//Level 2
		_storeWeapons[WeaponTypes.Dynamite]=new StoreWeapon("Dynamite",2,300);
		_storeWeapons[WeaponTypes.BurningAxe]=new StoreWeapon("Burning Axe",2,700);

		//Level 3
		_storeWeapons[WeaponTypes.Granade]=new StoreWeapon("Granade",3,1300);
		_storeWeapons[WeaponTypes.DoubleAxe]=new StoreWeapon("Double Axe",3,1700);
		_storeWeapons[WeaponTypes.Molotov]=new StoreWeapon("Molotov",3,2000);
		_storeWeapons[WeaponTypes.Torch]=new StoreWeapon("Torch",3,2500);

		//Level 4
		_storeWeapons[WeaponTypes.TNT]=new StoreWeapon("TNT",4,4100);

		//Level 5
		_storeWeapons[WeaponTypes.Anvil]=new StoreWeapon("Anvil",5,4200);
		_storeWeapons[WeaponTypes.BurningDoubleAxe]=new StoreWeapon("Burning Double"+newLine+"Axe",5,4250);
		_storeWeapons[WeaponTypes.SawBlade]=new StoreWeapon("SawBlade",5,4300);
		_storeWeapons[WeaponTypes.Accordeon]=new StoreWeapon("Accordeon",5,4310);
		_storeWeapons[WeaponTypes.DynamitePack]=new StoreWeapon("Dynamite Pack",5,4500);
		_storeWeapons[WeaponTypes.BurningRock]=new StoreWeapon("Burning"+newLine+"Rock",6,4900);	
		_storeWeapons[WeaponTypes.GoldenBomb]=new StoreWeapon("Golden Bomb",5,5900);
		// A later assignment to the same key replaces the earlier one, so this entry is the one
		// kept for BurningRock.
		_storeWeapons[WeaponTypes.BurningRock]=new StoreWeapon("Burning Rock",5,6000);	
		_storeWeapons[WeaponTypes.BurningAccordeon]=new StoreWeapon("Burning "+newLine+" Accordeon",5,6700);

		// Each coin pack pairs a coin amount with a price, and its index is the argument
		// GetCoinPurchase takes.
		_coinPurchases=new CoinPurchase[coinPurchasesAmount];
		_coinPurchases[0]=new CoinPurchase(1000,0.99f);
		_coinPurchases[1]=new CoinPurchase(5000,1.99f);
		_coinPurchases[2]=new CoinPurchase(10000,3.99f);
		_coinPurchases[3]=new CoinPurchase(20000,6.99f);
		_coinPurchases[4]=new CoinPurchase(100000,9.99f);

		locationsNames=new string[LevelRegistry.locationsNumber];
		locationsNames[0]="Frolic"+newLine+"Forest";
		locationsNames[1]="Swamp"+newLine+"Of Doom";
		locationsNames[2]="Forest"+newLine+"Of Despair";
		locationsNames[3]="Zombie"+newLine+"Homeland";
		locationsNames[4]="Lost"+newLine+"Caverns";

	}

	public static string GetLocationName(int locationNumber)
	{
		return locationsNames[locationNumber];
	}

	public static int GetCoinPurchasesAmount()
	{
		return coinPurchasesAmount;
	}

	/// <summary>
	/// Until InitFromPlist has run, every location reports a fixed cost of 3500.
	/// </summary>
	public static int GetLocationCost(int locationNumber){
		if(locationsCost==null){
			return 3500;
		}	
		return locationsCost[locationNumber];
		
	}

	public static CoinPurchase GetCoinPurchase(int purchaseNumber)
	{
		// Indices past the last pack, such as 5, return a zero-coin, zero-price purchase instead
		// of throwing.
		if (purchaseNumber>coinPurchasesAmount-1)
		{
			return new CoinPurchase(0,0f);
		}
		
		return _coinPurchases[purchaseNumber];
	}

	public static void SetWeaponPurchased(WeaponTypes weaponType)
	{
		// The flag key is the prefix plus the enum name, for example WeaponPurchasedAxe.
		PlayerPrefsX.SetBool(weaponPurchasedString+weaponType,true);
	}

	public static bool GetWeaponPurchased(WeaponTypes weaponType)
	{
		return PlayerPrefsX.GetBool(weaponPurchasedString+weaponType,false);
	}

	public static int GetWeaponStars(WeaponTypes weaponType)
	{
		// The star count is the power level given to the weapon in Init.
		return _storeWeapons[weaponType].GetPower();
	}

	public static int GetWeaponCoins(WeaponTypes weaponType)
	{
		// Returns 30 percent of the stored cost, truncated: Bomb's default cost of 50 gives 15.
		return (int) (_storeWeapons[weaponType].GetCoins()*0.3f);
	}

	public static string GetWeaponName(WeaponTypes weaponType)
	{
		return _storeWeapons[weaponType].GetWeaponsName();
	}
}
