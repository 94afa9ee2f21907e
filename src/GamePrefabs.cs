/*
 * Holds prefab references assigned in the inspector for other components to instantiate: single
 * objects, plus arrays of weapon, catapult-visual and destroyed-catapult variants.
 */
using UnityEngine;

public class GamePrefabs : MonoBehaviour {
	public GameObject shadow;
	public GameObject coin;
	public GameObject healthBar;
	public GameObject squirrel;
	public GameObject grave;
	public GameObject squirrelGUI;
	public GameObject fallenLimbBase;
	public GameObject flag;
	public GameObject weaponIcon;
	public GameObject hitSlot;
	
	public GameObject[] weaponPrefabs;
	public GameObject[] catapultVisualsPrefabs;
	public GameObject[] catapultsDestroyed;
}
