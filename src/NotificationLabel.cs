/*
 * Animates a pop-in label. InitAnimation sets it to a fifth of its starting scale with zero alpha.
 * Each frame then adds Time.deltaTime to alpha and grows the scale by that fraction until it
 * reaches the starting size. After three seconds the label resets, hides and disables itself until
 * it is enabled again.
 */
using UnityEngine;

public class NotificationLabel : MonoBehaviour {
	private Vector3 maxScale;
	private tk2dSprite sprite;
	
	private float timer;
	
	void Start () {		
		// Start records the scale the label grows back to, so it must run before InitAnimation
		// shrinks it.
		maxScale=transform.localScale;
		sprite=GetComponent<tk2dSprite>();
	}
	
	void Update () {
		
		
		timer+=Time.deltaTime;
		
		sprite.color=new Color(1,1,1,sprite.color.a+Time.deltaTime);
				
		if(transform.localScale.x<maxScale.x){
			transform.localScale=transform.localScale+transform.localScale*Time.deltaTime;
		}
		
		if(timer>3){
			InitAnimation();
			renderer.enabled=false;
			enabled=false;
			
		}
	}
	
	public void InitAnimation(){
		timer=0;
		renderer.enabled=true;
		transform.localScale=maxScale*0.2f;
		sprite.color=new Color(1,1,1,0);
	}

}
