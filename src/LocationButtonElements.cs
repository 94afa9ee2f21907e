/*
 * Switches a location button between a locked look (lock icon, grey image and text, cost label
 * from the store registry) and an unlocked look (no lock or cost, white tint).
 */
using UnityEngine;

public class LocationButtonElements : MonoBehaviour {

	public tk2dSprite lockSprite;

	public tk2dSprite levelImageSprite;
	public tk2dSprite levelTextSprite;
	
	public TextMesh labelCost;

	public void SetVisualsLocked(int locationNumber)
	{
		lockSprite.renderer.enabled = true;


		Color colorGrey = Color.gray;
		
		levelImageSprite.color = colorGrey;
		levelTextSprite.color = colorGrey;


		labelCost.renderer.enabled = true;
		labelCost.text = "Cost:"+ StoreRegistry.GetLocationCost(locationNumber) + " coins";
	}

	public void SetVisualsUnlocked()
	{

		labelCost.renderer.enabled = false;
		lockSprite.renderer.enabled = false;

		
		levelImageSprite.color = Color.white;
		levelTextSprite.color = Color.white;
	}
}
