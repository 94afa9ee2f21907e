/*
 * Pans the main camera horizontally by pixel offsets converted to world units. A move is rejected
 * when the target, widened by GameView's edge-marker offsets, would reach past cameraMin or
 * cameraMax. In that case the camera is snapped against that limit instead. The marker offsets
 * come from PinchZoom, so a zoom change shifts the limits. The class also keeps min and max scroll
 * positions that are adjusted by zoom.
 */
using UnityEngine;

public class SceneMove : MonoBehaviour {
	private GameObject gameCamera;
	private float worldUnitsPerPixel;
	private float cameraWidth;
	private float MIN_POSITION_CURRENT=0;
	private float MAX_POSITION_CURRENT=5000;
	private float currentPosition;
	
	
	private float currentScale;
	
	
	public Controllers controllers;
	
	private int minXPos;
	private int maxXpos;
	void Start () {
		
		currentPosition=0;
		
		// Width is twice the world x of the screen's right edge. An edge at 480 gives 960 units,
		// and over 1920 pixels that is 0.5 units per pixel.
		cameraWidth=Mathf.Abs(Camera.mainCamera.ScreenToWorldPoint(new Vector3(Camera.mainCamera.pixelWidth,0,0)).x*2);
		worldUnitsPerPixel=cameraWidth/Camera.mainCamera.pixelWidth;
		
		currentScale=360f;
		
		
		
		
	}
	
	/// <summary>
	/// Stores the base bounds that UpdateMinMaxXpos later shifts by zoom.
	/// </summary>
	public void SetMinMaxPositionCurrent(int min,int max){
		MIN_POSITION_CURRENT=min;
		MAX_POSITION_CURRENT=max;
		minXPos=min;
		maxXpos=max;
	}
	
	public void UpdateMinMaxXpos(float userZoom){
		float zoomFactor=1.6f;
		
		// Bounds 250 and 3150 at zoom 100 become 250 + 160 - 1100 = -690 and 3150 - 160 - 1100 =
		// 1890.
		MIN_POSITION_CURRENT=minXPos+userZoom*zoomFactor-1100;
		MAX_POSITION_CURRENT=maxXpos-userZoom*zoomFactor-1100;
		
	}
	
	bool FutureRightIntersection(float offset, Vector3 targetPosition){
		// cameraLeft's local x is the positive marker offset, so this is true once the target's
		// right extent reaches cameraMax.
		return 	!(targetPosition.x+controllers.gameView.cameraLeft.localPosition.x<controllers.gameView.cameraMax.position.x);
		
	}
	
	bool FutureLeftIntersection(float offset, Vector3 targetPosition){
		// cameraRight's local x is negative, so this is true once the target's left extent reaches
		// cameraMin.
		return 	!(targetPosition.x+controllers.gameView.cameraRight.localPosition.x>controllers.gameView.cameraMin.position.x);
		
	}
	
	public bool ReachedLeft(){
		return controllers.gameView.cameraRight.position.x<controllers.gameView.cameraMin.position.x;
	}
	

		
	
	
	
	public void Move (float offset) {
		
				
		// A positive offset moves the camera left. An offset of 10 pixels at 0.5 units per pixel
		// moves it 5 units.
		currentPosition-=offset*worldUnitsPerPixel;
		
		Vector3 start=Camera.mainCamera.transform.position;
		Vector3 targetPosition=new Vector3(start.x-offset*worldUnitsPerPixel,start.y,start.z);
		
		float cameraHalfSize=controllers.pinchZoom.GetCameraHalfSize();
		
		bool leftDistanceExceeded=FutureLeftIntersection(offset,targetPosition);
		bool RightDistanceExceeded=FutureRightIntersection(offset,targetPosition);
		
		if(!leftDistanceExceeded && !RightDistanceExceeded){
			Camera.mainCamera.transform.position=targetPosition;
		}else if(leftDistanceExceeded){
			Camera.mainCamera.transform.position=new Vector3(controllers.gameView.cameraMin.position.x+controllers.gameView.cameraLeft.localPosition.x,Camera.mainCamera.transform.position.y,Camera.mainCamera.transform.position.z);
		}else if(RightDistanceExceeded){
			Camera.mainCamera.transform.position=new Vector3(controllers.gameView.cameraMax.position.x+controllers.gameView.cameraRight.localPosition.x,Camera.mainCamera.transform.position.y,Camera.mainCamera.transform.position.z);
		}
		
		
		
		
		
	}
	
	
	
	
	public void SetCurrentScale(float scale){
					}
	
	/// <summary>
	/// A zero Move leaves the camera where it is unless it is outside the limits, in which case it
	/// snaps back inside.
	/// </summary>
	public void Clear () {
		currentPosition=0;
		Move(0);
	}
	
	
}
