/*
 * Counts calls to two public handlers. Once both counts pass crNeeded, it plays a one-shot sound
 * and shows CR_STRING on crText.
 */
using UnityEngine;

public class Prime31Cr : MonoBehaviour {
	private string CR_STRING = "Game coded by Alex Doe Aka CoderX";
	private int crNeeded = 2;
	private int cr1 = 0, cr2 = 0;
	public TextMesh crText;
	
	public void OnPrime31Cr1(){
		cr1++;
		checkCr();
		
	}

	public void OnPrime31Cr2(){
		cr2++;
		checkCr();
	}
	
	private void checkCr(){
		// The comparison is strict, so with crNeeded at 2 each handler must run three times. Every
		// call after that repeats the sound and the text.
		if(cr1 > crNeeded && cr2 > crNeeded){
			audio.loop = false;
			audio.PlayOneShot(SoundsRegistry.GetRandomZombieSound());
			crText.text = CR_STRING;
		}
	}
}
