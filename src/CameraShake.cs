using UnityEngine;

public class CameraShake : MonoBehaviour {
	private float shakeTime;
	private Vector3 originalPosition;
	private Vector3 targetPos;
	private float shakeRadius=10;
	
	
	float GetNewRandom(){
		return shakeRadius*Random.value;
	}
	
	void SetNewTargetPos(){
		targetPos=new Vector3(originalPosition.x+GetNewRandom(),originalPosition.y+GetNewRandom(),originalPosition.z);
	}
	
	void Start () {
	}
	
	public void StartShake (float shakeTime) {
		// The start position is captured only when no shake runs, so a shake started mid-shake
		// keeps the first one's centre.
		if(this.shakeTime<=0){
			originalPosition=transform.position;
		}
		this.shakeTime=shakeTime;
		SetNewTargetPos();
	}
	
	void Update () {
		if(shakeTime>0){
			// The lerp factor grows with Time.time, so the camera snaps to each new target.
			transform.position=Vector3.Lerp(transform.position,targetPos,Time.time);
			if(Vector3.Distance(transform.position,targetPos)<5){
				SetNewTargetPos();
			}
		
			shakeTime-=Time.deltaTime;
			if(shakeTime<=0){
				transform.position=originalPosition;
			}
		}
		
		
	}
}
