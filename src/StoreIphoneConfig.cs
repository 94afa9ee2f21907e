/*
 * On iPhone, moves the store's tab buttons, coin label, borders and close button to fixed local
 * positions when the scene starts. On other devices the layout set in the scene is kept unchanged.
 */
using UnityEngine;

public class StoreIphoneConfig : MonoBehaviour
{
	
	public Transform weaponsButton;
	public Transform catapultsButton;
	public Transform coinsButton;
	
	public Transform labelTotalCoins;
	
	public Transform leftBorder;
	public Transform RightBorder;
	
	public Transform locationsButton;
	
	public tk2dSprite closeButton;

	// Use this for initialization
	void Start () {
	
		// Only the iPhone layout is overridden. Each field is already a Transform, so .transform
		// refers to that same object.
		if (DeviceTypes.GetDeviceType () == DeviceTypesList.Iphone) {
			locationsButton.transform.localPosition = new Vector3 (31.49724f, 67.09258f, 69.00177f);
			
			
			weaponsButton.transform.localPosition =  new Vector3 (-107.6098f, 67.56572f, 69.33177f);
			catapultsButton.transform.localPosition = new Vector3 (-38.88879f, 67.50337f, 69.33177f);
			coinsButton.transform.localPosition = new Vector3 (101.2164f, 66.28289f, 69.33177f);
			
			labelTotalCoins.transform.localPosition =  new Vector3 (232.7336f, -2.416252f, 150.9441f);
			
			leftBorder.transform.localPosition = new Vector3 (-144.0104f, -14.14699f, 151.1862f);
			RightBorder.transform.localPosition = new Vector3 (142.5231f, -13.0152f, 151.1862f);
			
			closeButton.transform.localPosition = new Vector3 (-0.4510345f, -86.52557f, 64.56093f);
		}
	}
	

}
