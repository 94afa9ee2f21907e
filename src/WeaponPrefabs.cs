/*
 * Holds five public GameObject references, one per weapon kind.
 */
using UnityEngine;

public class WeaponPrefabs : MonoBehaviour {
	
	public GameObject axe;
	public GameObject rock;
	public GameObject mine;
	public GameObject shuriken;
	public GameObject bomb;
}
