/*
 * Drives one weapon card in the store. Init copies the weapon's name, stars and sale coins from
 * StoreRegistry, sets the buy button's message to the weapon type and its target to the
 * controller, and picks the icon. The other methods restyle the card afterwards.
 */
using UnityEngine;

public class WeaponsCard: MonoBehaviour {
	private WeaponTypes weaponType;
	public Renderer[] stars;
	public tk2dSprite weaponIcon;
	public tk2dSprite buttonBuySprite;
	public tk2dSprite statusIcon;
	public tk2dButtonSelectWeapon buttonBuy;
	public TextMesh labelname;
	public TextMesh labelCoins;

	public void Init(WeaponTypes weaponType,GameObject controller)
	{
		this.weaponType=weaponType;
		labelname.text=StoreRegistry.GetWeaponName(weaponType);
		SetStars(StoreRegistry.GetWeaponStars(weaponType));
		buttonBuy.message=weaponType;
		buttonBuy.targetObject=controller;
		labelCoins.text="Coins :"+StoreRegistry.GetWeaponCoins(weaponType);	
		// The sprite name is Icon plus the enum name, for example IconAxe.
		weaponIcon.SetSpriteIdByName("Icon"+weaponType.ToString());
	}

	public WeaponTypes GetWeaponType()
	{
		return weaponType;
	}
	
	public void SetGreyedOut(bool isGreyedOut)
	{
		if(isGreyedOut)
		{
			buttonBuySprite.color=Color.grey;
		}
		else
		{
			buttonBuySprite.color=Color.white;
		}
	}

	public void SetStars(int starsAmount)
	{
		for(int i=0;i<stars.Length;i++)
		{
			// Shows only the first starsAmount stars, so 3 on a five-star card enables indices 0
			// to 2.
			stars[i].renderer.enabled=i<starsAmount;
		}
	}

	public void SetStatusIcon(CardStatusIcons cardStatusIcon)
	{
		if(cardStatusIcon==CardStatusIcons.None)
		{
			statusIcon.renderer.enabled=false;
		}
		else
		{
			// The sprite is looked up by the status value's enum name.
			statusIcon.SetSpriteIdByName(cardStatusIcon.ToString());
			statusIcon.renderer.enabled=true;
		}
	}

}
