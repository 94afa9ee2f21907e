/*
 * Immutable record of one zombie's star rating, display description and prefab name, read only
 * through getters.
 */
using UnityEngine;

public class ZombieInfo {
	string description;
	int stars;
	string prefabName;

	public ZombieInfo(int stars,string description,string prefabName){
		this.stars = stars;
		this.description=description;
		this.prefabName = prefabName;
	}

	public string GetDescription(){return description;}
	public int GetStars(){return stars;}
	public string GetPrefabName(){return prefabName;}
}
