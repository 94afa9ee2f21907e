/*
 * Shows a health bar whose green part shrinks toward a target width. SetSize clamps the target to
 * at most 1 and turns both renderers on at first use. Update lowers the green x scale by 0.3 per
 * second while it is above the target, and nothing here grows it back.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour {

	public Transform greenBar;
	private float targetSize=1;
	private bool visualsEnabled;
	private bool setNoHealth;
	
	public Renderer greenBarRenderer;
	public Renderer redBarRenderer;
	
	void Update () {
		if(targetSize<greenBar.transform.localScale.x){
			greenBar.transform.localScale=Utils.SetX(greenBar.transform.localScale,greenBar.transform.localScale.x-Time.deltaTime*0.3f);
		}
	}
	
	public void SetForNonBoss(){
		transform.localScale=Utils.SetX(transform.localScale,transform.localScale.x*0.5f);
	}
	
	public void SetNoHealth(){
		// After this, SetSize returns at once, so the green part stays hidden.
		greenBar.renderer.enabled=false;
		setNoHealth=true;
	}
	
	public void SetSize(float percentage){
		if(setNoHealth)return;
		if(!visualsEnabled){
			
			greenBarRenderer.enabled=true;
			redBarRenderer.enabled=true;
			
			visualsEnabled=true;
		}
		// A negative value hides the green part but is still stored as the target.
		if(percentage<0){
			greenBar.renderer.enabled=false;
		}
		if(percentage>1){
			percentage=1;
		}
		
		targetSize=percentage;
		
		
		
	}
}
