/*
 * Fills one store card for a catapult from its registry spec (name, distance stars, price, icon)
 * and wires the buy button so a click sends the catapult number to the given controller object.
 * Button art, greying and status icon are set by separate calls after Init.
 */
using UnityEngine;

public class CatapultCard : MonoBehaviour {

	CatapultSpec catapultSpec;
	
	int catapultNumber;
	
	public Renderer[] stars;
	
	public tk2dSprite catapultIcon;
	public tk2dSprite buttonBuySprite;
	public tk2dSprite statusIcon;

	public tk2dButtonSelectInt buttonBuy;
	
	public TextMesh labelname;
	public TextMesh labelCoins;
	
	public void Init(int catapultNumber, GameObject controller)
	{
		this.catapultNumber = catapultNumber;
		
		catapultSpec = CatapultsRegistry.GetCatapultSpec(catapultNumber);
		labelname.text = catapultSpec.GetCatapultName();
		
		SetStars(catapultSpec.GetDistanceStars());
		
		buttonBuy.message = catapultNumber;
		buttonBuy.targetObject = controller;

		labelCoins.text = "Coins :" + catapultSpec.GetPrice();

		// The sprite name is built from the number, e.g. catapult 2 uses "Catapult2".
		catapultIcon.SetSpriteIdByName ("Catapult" + catapultNumber);
	}
	
	
	public void SetButtonActivate(bool isButtonActivate)
	{
		if (isButtonActivate) {
			buttonBuySprite.SetSpriteIdByName("ButtonActivate");
		} else {
			buttonBuySprite.SetSpriteIdByName("ButtonBuy");
		}
	}

	public void SetGreyedOut(bool isGreyedOut)
	{
		if (isGreyedOut) {
			buttonBuySprite.color = new Color(1f,1f,1f,0.3f);
		} else {
			buttonBuySprite.color = Color.white;
		}
	}
	
	public void SetStars(int starsAmount)
	{
		// Shows the first starsAmount renderers and hides the rest; with 5 stars and starsAmount
		// 3, indices 0 to 2 show and 3 to 4 hide.
		for (int i = 0; i < stars.Length; i++) {
			if (i < starsAmount) {
				stars[i].renderer.enabled = true;
			} else {
				stars[i].renderer.enabled = false;
			}
		}
	}

	public void SetStatusIconActivated(bool isActivated)
	{
		statusIcon.renderer.enabled = isActivated;
	}

}
