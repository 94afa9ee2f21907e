/*
 * On devices that DeviceTypes reports as new, removes the circle and moves the whole minimap
 * hierarchy to layer 23.
 */
using UnityEngine;

public class MiniMap : MonoBehaviour {
	
	public GameObject circle;
		
	void Start () {
		if(DeviceTypes.GetDeviceNew()){
			Destroy(circle);
			SetLayerRecursivelyX.SetLayerRecursively(gameObject,23);
		}
			
		
	}
}
