/*
 * Sets the state of the clip named "animation" to one second, then plays the grave's default
 * animation.
 */
using UnityEngine;

public class Grave : MonoBehaviour {
	public Animation graveAnimation;
	
	public void PlayAnimation(){
		graveAnimation.gameObject.animation["animation"].time =1;
		graveAnimation.Play();
	}
}
