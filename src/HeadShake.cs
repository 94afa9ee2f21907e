/*
 * Jitters the object around its starting position. Start records the origin and picks a random
 * target up to shakeRadius right and up. Update moves toward that target and picks a new one
 * within 5 units. Lerp's factor is Time.time, clamped to 1 after the first second, so from then on
 * each move lands on its target directly.
 */
using UnityEngine;

public class HeadShake : MonoBehaviour {

	
	private Vector3 originalPosition;
	private Vector3 targetPos;
	public float shakeRadius=10;
	
	float GetNewRandom(){
		return shakeRadius*Random.value;
	}
	
	void SetNewTargetPos(){
		targetPos=new Vector3(originalPosition.x+GetNewRandom(),originalPosition.y+GetNewRandom(),originalPosition.z);
	}
	
	void Start () {	
		originalPosition=transform.position;
		SetNewTargetPos();
	}
	
	void Update () {
		transform.position=Vector3.Lerp(transform.localPosition,targetPos,Time.time);
		if(Vector3.Distance(transform.position,targetPos)<5){
			SetNewTargetPos();
		}	
		
	}
}
