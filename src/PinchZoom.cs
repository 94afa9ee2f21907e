/*
 * Turns two-finger pinches, or arrow keys in the editor, into changes of GameView's user zoom.
 * Every frame it also places the camera edge markers for the current size. While a zoom is under
 * way, level scrolling is blocked, and it is re-enabled once fewer than two touches remain. Each
 * zoom step then resets SceneMove's bounds for the new zoom and re-clamps the camera with a zero
 * move.
 */
using UnityEngine;

public class PinchZoom : MonoBehaviour {
	private float minCameraSize;   
	public float maxCameraSize; 
	
	private float zoomSpeed=10;
	
	private bool scrollDisabled;
	
	public Controllers controllers;
	private float cameraBordersOffsetFactor=1.35f;
	private float sceneAspectFactor=1;
	
	public Camera cameraWeaponsSelection;
	
	private float radarCameraInitSize;
	
	private float userZoom;
	
	void Start () {
		// 0.65 times the scene aspect scales how far the edge markers sit from the centre. The 1.5
		// border factor replaces the 1.35 field default.
		sceneAspectFactor=Utils.GetSceneAspect()*0.65f;
		cameraBordersOffsetFactor=1.5f;
	}
	
   	void UpdateScreenPoints(){
		
		// The markers mirror each other around the camera. At size 600 and aspect 1.5, the offset
		// is 600 * 1.5 * 0.975 = 877.5, so cameraLeft sits at +877.5 and cameraRight at -877.5.
		// cameraRight takes its y and z from cameraLeft.
		controllers.gameView.cameraLeft.localPosition=Utils.SetX(controllers.gameView.cameraLeft.localPosition,Camera.mainCamera.orthographicSize*cameraBordersOffsetFactor*sceneAspectFactor);
		controllers.gameView.cameraRight.localPosition=Utils.SetX(controllers.gameView.cameraLeft.localPosition,-Camera.mainCamera.orthographicSize*cameraBordersOffsetFactor*sceneAspectFactor);
		minCameraSize=controllers.gameView.minScreenSize;
		maxCameraSize=controllers.gameView.maxScreenSize;
		
	}
	
	void Update () {
		
		UpdateScreenPoints();
		
		
		
		// Marker placement above still runs while the bunny is dragged or the game is paused; only
		// zoom input is ignored.
		if(controllers.catapultController.draggingBunny||controllers.gameModel.isGamePaused)return;
		
		if(Input.touchCount==2 || Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.DownArrow)){
			StartUpdatingZoom();
		}else if(scrollDisabled && Input.touchCount<2 && scrollDisabled){ //conditions for opening scroll after multitouch
			
			controllers.scrollLevel.SetAllowScroll(true);
			scrollDisabled=false;
			// Restarting the drag origin at the current pointer stops the first scroll after a
			// pinch from jumping by the distance the fingers moved.
			controllers.scrollLevel.ResetLastPressedX();
		}
		
		
		
	}
	/// <summary>
	/// Returns 0.75 of the orthographic size, from the 1.5 border factor halved.
	/// </summary>
	public float GetCameraHalfSize(){
		return	Camera.mainCamera.orthographicSize*cameraBordersOffsetFactor*0.5f;
	}

	void StartUpdatingZoom () {
		UpdateZoom();
		
		if(!scrollDisabled){
			controllers.scrollLevel.SetAllowScroll(false);
			scrollDisabled=true;
		}

	}
	
	void UpdateZoom(){
		float zoomDelta=0;
		
		if(Application.platform ==RuntimePlatform.IPhonePlayer ||Input.touchCount==2){  //zoom disabled for no multitouch
			Touch touchZero = Input.GetTouch(0);
			Touch touchOne = Input.GetTouch(1);
			
			Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
			Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
			
			float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
			float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;		
			// Spreading the fingers gives a positive delta: a spread from 200 to 210 pixels gives
			// 10 * 10 * 0.5 = 50.
			zoomDelta = (touchDeltaMag - prevTouchDeltaMag)*zoomSpeed*0.5f;
			
		}
		
		
		//PC debug
		if(Application.isEditor){
			if(Input.GetKey(KeyCode.UpArrow)){
				// In the editor the arrow keys override touch with a fixed step of plus or minus
				// 10.
				zoomDelta=zoomSpeed;
			}else if(Input.GetKey(KeyCode.DownArrow)){
				zoomDelta=-zoomSpeed;
			}
			
		}
		
		
		
		
		
		
		
		
		
		float newSize=Camera.mainCamera.orthographicSize-zoomDelta*Time.deltaTime;
		// Zoom changes only when the predicted size is still inside the limits for the direction
		// of travel. Growing is allowed below the maximum, and shrinking only above the minimum.
		if((newSize<maxCameraSize&&zoomDelta<0)||(newSize>minCameraSize&&zoomDelta>0) ){
			// A step that would take userZoom below 0 is dropped, so this path never makes
			// userZoom negative.
			if(controllers.gameView.GetUserZoom()-zoomDelta<0){
				zoomDelta=0;
			}
			controllers.gameView.UpdateUserZoom(-zoomDelta);
		}
		
		UpdateScreenPoints();
		
		// The scroll bounds depend on the zoom, and the zero-offset Move re-clamps the camera
		// within the markers after the resize.
		controllers.sceneMove.UpdateMinMaxXpos(controllers.gameView.GetUserZoom());
		controllers.sceneMove.Move(0);
		
		
	}
}
