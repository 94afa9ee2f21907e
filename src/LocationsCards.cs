/*
 * Fills one location store card with its registry name and coin cost, wires the buy button to send
 * the location number to the controller, and toggles a grey tint and a bought icon.
 */
using UnityEngine;

public class LocationsCards : MonoBehaviour {
	public tk2dSprite buttonBuySprite;
	public tk2dSprite levelImage;
	public tk2dButtonSelectInt buttonBuy;



	public TextMesh labelname;
	public TextMesh labelCoins;

	public Transform iconPosition;
	public Renderer iconBought;
	
	public void Init(int locationNumber, GameObject controller)
	{

		
		labelname.text = StoreRegistry.GetLocationName(locationNumber);
		
		buttonBuy.message = locationNumber;
		buttonBuy.targetObject = controller;

		labelCoins.text = "Coins :" + StoreRegistry.GetLocationCost(locationNumber);
		

		// Sprite names are one-based: location 0 uses "Location1".
		levelImage.SetSpriteIdByName ("Location" + (locationNumber + 1));
	}

	

	public void SetGreyedOut(bool isGreyedOut)
	{
		if (isGreyedOut) {
			buttonBuySprite.color = Color.grey;
		} else {
			buttonBuySprite.color = Color.white;
		}	
	}

	public void SetIconBought(bool isEnabled)
	{
		iconBought.enabled = isEnabled;
	}
}
