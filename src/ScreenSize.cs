/*
 * Holds a starting width and height with a target size that starts equal to them. The maxima are
 * twice each, so 1024 by 768 allows up to 2048 by 1536.
 */
using UnityEngine;


//this class assumes that scale is calculated by x axis
public class ScreenSize {
	
	
	public float widthInit;
	public float heightInit;
	
	public float targetWidth;
	public float targetHeight;
	
	public float targetWidthCandidate;
	public float targetHeightCandidate;
	
	public float maxHeight;
	public float maxWidth;
	
	
	public ScreenSize(float widthInit,float heightInit){
		
		this.widthInit=widthInit;
		this.heightInit=heightInit;
		
		targetWidth=widthInit;
		targetHeight=heightInit;
	
	
		maxHeight=heightInit*2;
		maxWidth=widthInit*2;
	
		
	}
	
	
	
}
