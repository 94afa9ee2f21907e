/*
 * Turns mouse or single-touch drags into horizontal camera pans through SceneMove. Every frame it
 * also asks GameView to recompute the camera size. Init picks scroll bounds for the device type
 * and hands them to SceneMove. Drags are ignored near the bunny, at the screen's top and bottom
 * edges, while the bunny is dragged, and while scrolling is disallowed.
 */
using UnityEngine;

public class ScrollLevel : MonoBehaviour {

	public Controllers controllers;
	public bool fingerInRange;
	
	private Vector3 originalPosition;
	
	

	private float minXpos;
	private float maxXpos;
	
	//Map scrolling bounds
	private int minXposOffset;
	private int maxXposOffset;
	
	private float zoomFactor;
	
	private bool touchBegan;
	private int touchType;
	private int distanceToButtons=50;
	
	private float lastPressedX;
	
	private int maxOffsetDelta=500;
	
	private Transform cameraPos;
	
	public SceneMove sceneMove;
	
	private bool allowScroll=true;
	
	private float DragSpeed=5;
	

	
	public void SetAllowScroll(bool allowScroll){
		this.allowScroll=allowScroll;
	}

	
	public  void Init () {
		originalPosition=transform.localPosition;
		
		// iPad gets wider scroll bounds.
		if(DeviceTypes.GetDeviceType()==DeviceTypesList.Ipad){
			
			minXposOffset=320;
			maxXposOffset=3350;
			zoomFactor=1.6f;
		}else {
			
			zoomFactor=1.6f;
			
			minXposOffset=250;
			maxXposOffset=3150;
			DragSpeed = 3;
			maxOffsetDelta=300;
			
		}
		
		// SceneMove keeps these as base bounds that zoom later narrows.
		sceneMove.SetMinMaxPositionCurrent(minXposOffset,maxXposOffset);
		
		cameraPos=Camera.mainCamera.transform;
		
	}
	
	
	
	void FingerNearBunny(){
		Vector3 bunnyScreenPosition=Camera.mainCamera.WorldToScreenPoint(controllers.catapultController.bunnyContainer.transform.position);
		
		// Within 140 pixels of the bunny's screen position, a press counts as near it and does not
		// pan the level.
		fingerInRange=Vector3.Distance(bunnyScreenPosition,Input.mousePosition)<140;
		
	}
	
	public void ResetLastPressedX(){
		lastPressedX=Input.mousePosition.x;
	}
	
	
	void UpdateEditor () {
		float mouseHeightFraction=Input.mousePosition.y/Screen.height;
		FingerNearBunny();
		// A release ends the touch wherever it happens, so the next press starts from its own spot.
		if (Input.GetMouseButtonUp(0)){
			
			touchBegan=false;
		}
		// Ignores pointers in the bottom 12 and top 13 percent. On a screen 1000 pixels high, y
		// below 120 or above 870 is skipped.
		if(controllers.catapultController.draggingBunny||mouseHeightFraction<0.12f||mouseHeightFraction>0.87f)return;
		if(Input.GetMouseButton(0) &&allowScroll&& !fingerInRange){ 
			
			Vector3 touchPosition =Input.mousePosition;	
			
			// The first frame of a press sets the origin at the pointer, so the pan starts at zero
			// instead of jumping from an old position.
			if(!touchBegan){
				ResetLastPressedX();
				touchBegan=true;
			}
			// The pixel delta is scaled by the camera size. A 20 pixel drag at size 600 passes
			// 120, which SceneMove then converts to world units, moving the camera left for a
			// rightward drag.
			sceneMove.Move((touchPosition.x-lastPressedX)*Camera.mainCamera.orthographicSize*0.01f);
			
			ResetLastPressedX();
			
			// Any drag cancels projectile following and the return slide.
			controllers.gameView.StopFollowing();
		}
			
		
		
	}
	
	private void KeepInArea () {

	}

	
	void Update () {
		UpdateEditor();
		// Called every frame so the camera size keeps tracking Parallax's changing centre distance
		// even without input.
		controllers.gameView.UpdateCameraSize();
		
	}
}
