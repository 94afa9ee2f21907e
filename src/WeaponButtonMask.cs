/*
 * Pairs a mask transform with its starting y scale, kept as maxSize.
 */
using UnityEngine;

public class WeaponButtonMask {

	
	public float maxSize;
	public Transform mask;
	
	public WeaponButtonMask (Transform mask){
		this.mask=mask;
		maxSize=mask.localScale.y;
	}
}
