/// <summary>
/// Holds one store weapon's display name, star level and coin cost; only the cost can change after
/// construction, through SetCoins.
/// </summary>
public class StoreWeapon 
{
	private string weaponName;
	private int power;
	private int coins;

	public StoreWeapon(string weaponName, int power, int coins)
	{
		this.weaponName=weaponName;
		this.power=power;
		this.coins=coins;
	}


	public int GetCoins()
	{
		return coins;
	}
	public void SetCoins(int coinsAmount)
	{
		coins=coinsAmount;
	}

	public int GetPower(){
		return power;
	}

	public string GetWeaponsName(){
		return weaponName;
	}


}
