using UnityEngine;

public class DuplicateZombie : MonoBehaviour {
	public Transform centerPos;
	public GUIText zombieAmountText;
	int zombieAmount;
	//various prefabs which will choose between at random
	public GameObject[] prefabs;
	
	//X and Z bounds to work within
	int range = 8;
	
	//make the duplicates upon touch
	bool allowCreateZombie=true;
	void Update(){
	}
	
	/// <summary>
	/// Spawns one zombie per press. allowCreateZombie stays false until the button is released, so
	/// holding the button does not keep spawning.
	/// </summary>
	void FixedUpdate () {
		
		
		//if the mouse button is down
   		if(Input.GetMouseButton(0)) {
			if(allowCreateZombie){
				
				Vector3 pos = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
				// Fixes the depth at 30 for every spawned zombie.
				pos.z=30.0f;
				GameObject go = Instantiate(prefabs[Random.Range(0, prefabs.Length)],pos, Quaternion.identity)as GameObject;
				zombieAmount++;
                zombieAmountText.text=zombieAmount.ToString();
				
		}
		
		allowCreateZombie=false;
		}
		if(!Input.GetMouseButton(0)) {
			allowCreateZombie=true;
			
		}
	}
	
}
