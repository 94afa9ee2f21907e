/*
 * Drives the main game camera and its HUD pieces. Init fixes the size limits from the starting
 * orthographic size. After that, UpdateCameraSize combines Parallax's distance from the background
 * centre with the user zoom, and every size change calls UpdateGameView. UpdateGameView moves the
 * minimap zone, advances projectile following or the return slide according to two flags on the
 * game controller, and sets the camera height. StartReturningToCatapult, StopReturningToCatapult
 * and StopFollowing switch those flags.
 */
using UnityEngine;

public class GameView : MonoBehaviour {

	public GameObject background;
	public Camera mainCamera;
	public Camera cameraWeaponsSelection;
	public Camera cameraWeaponsSelectionEmpty;
	public Camera guiGameCamera;
	public Controllers controllers;
	
	private ScreenSize screenSize;
	
	public Parallax parralax;
	public Transform[] swipePositions; 	
	private float timerToStopFollow=0;
	private float timerToStopFollowMax=2;

	public Transform levelPosition;
	public float minScreenSize;
	public float maxScreenSize;
	public Transform miniMapZone;
	public float cameraStartY;
	public float userZoom;
			
	public Transform[] buttonPositions;
	
	public Transform catapultPosition;
	public Transform squirrelsStartPosition;
	public Transform graveStartPosition;
	public Transform bossPosition;
	
	public Transform[] squirrelsPositions;
	public Transform squirrelStartPositionGUI;
	public tk2dSprite[] squirrelsGUI;
	public Transform squirrelsPlankGUI;
	
	public Transform gameElements;
	public Transform greenBar;
	public float greenBarFullX;
	public float greenBarStartX;
	public float greenBarDistance;
	public Transform flagStartPosition;
	public Transform progressHead;
	public Transform backgroundStartPosition;
	public Transform weaponsInventoryPlank;
	public Transform weaponsTablePlank;
	public Transform coinsWaypoint;
	public Transform catapultVisualsPosition;
	public Transform zombiesContainer;
	
	public TextMesh labelLevelNumber;
	public bool rememberedWeaponsSelectionVisible=true;
	
	
	private float cameraReturnToCatapultTimer;
	private int levelHeightAdjust;
	public int levelMapXAdjust;
	private float miniMapXSizeMultiplier = 4.5f;
	
	public Transform bossHealthBarContainer;
	public Transform bossHealthBar;
	
	public Transform cameraLeft;
	public Transform cameraRight;
	public Transform cameraMin;		
	public Transform cameraMax;		
	
	private bool inited;
	
	
	public  void Init () {
		labelLevelNumber.text=(LevelRegistry.GetSelectedLevel()+1).ToString();
		
		// The full position lies left of the start, so greenBarDistance comes out negative:
		// 77.48547 - 332.7202 = -255.23473.
		greenBarStartX=332.7202f;
		greenBarFullX= 77.48547f;
		greenBarDistance=greenBarFullX-greenBarStartX;
		// The starting orthographic size is the smallest allowed, and three times it is the
		// largest. A start of 600 allows sizes from 600 to 1800.
		minScreenSize=mainCamera.orthographicSize;  
		maxScreenSize=(mainCamera.orthographicSize*3);
		cameraStartY=mainCamera.transform.localPosition.y;
		// inited is what lets UpdateCameraSize run; before Init the limits are still zero.
		timerToStopFollow=timerToStopFollowMax;
		inited=true;
		
		
		
		
		//iphone4
		if(DeviceTypes.GetDeviceType()==DeviceTypesList.Iphone){
			// Widens the minimap zone on devices reported as Iphone. The default is 4.5.
			miniMapXSizeMultiplier = 7.4f;
		}
	}
	
	public void SetHeightAdjust(int heightAdjust){
		levelHeightAdjust=heightAdjust;
	}
	
	
	private void UpdateMiniMapZone(){
		Vector3 p=miniMapZone.transform.position;
		// The zone's x follows the camera, shifted left by levelMapXAdjust.
		p.x=mainCamera.transform.localPosition.x-levelMapXAdjust;
		miniMapZone.transform.position=p;
		
		
		Vector3 v=miniMapZone.transform.localScale;
		// Width scales with how far the camera is zoomed out. At the minimum size, a third of the
		// maximum, the default multiplier gives 4.5 / 3 = 1.5.
		v.x=(mainCamera.orthographicSize/maxScreenSize)*miniMapXSizeMultiplier;
		miniMapZone.transform.localScale=v;
	}
	
	public  void UpdateGameView () {
		UpdateMiniMapZone();
		
		// Following the projectile takes priority; the return slide runs only when following is
		// off.
		if(controllers.gameController.cameraFollowProjectile){
			CameraFollowProjectile();
		}else if(controllers.gameController.cameraReturnToCatapult){
			CameraReturnToCatapult();
		}
		
		
		// The camera's height is tied to its size, so zooming out raises the view.
		float y=mainCamera.orthographicSize*0.8f-minScreenSize+levelHeightAdjust-100;	
		// With size 600 as the minimum and no height adjust, y = 480 - 600 + 0 - 100 = -220. At
		// the 1800 maximum, y = 1440 - 600 - 100 = 740.
		mainCamera.transform.localPosition=Utils.SetY(mainCamera.transform.localPosition,y);
	}
	


	
	/// <summary>
	/// userZoom accumulates across calls. Nothing here limits it, but the size derived from it is
	/// clamped.
	/// </summary>
	public  void UpdateUserZoom(float zoom){
		userZoom+=zoom;
		
		UpdateCameraSize();
	}
	
	public  void SetCameraSizeMax(){
		// Shifts the camera 50 units right and sets the zoom offset to 400. The resulting size is
		// still capped at maxScreenSize.
		mainCamera.transform.Translate(new Vector3(50f,0,0));
		userZoom=400;
		UpdateCameraSize();	
	}
	public  float GetUserZoom(){
		return userZoom;
	}
	
	
	/// <summary>
	/// Size = (1800 - centerDistance * 0.4) * 0.4 + userZoom, clamped to the Init limits. With
	/// centerDistance 0 the base is 720; with centerDistance 1000 it is 560.
	/// </summary>
	public  void UpdateCameraSize () {
		
		if(!inited){
			return;
		}
		float basicZoomPoint = 1800;
		float affectedDistancePoint = (basicZoomPoint-parralax.centerDistance*0.4f) ;
		float baseSize=affectedDistancePoint*0.4f;
		
		float searchedSize=baseSize+userZoom;
		if(searchedSize<minScreenSize){
			searchedSize=minScreenSize;
		}else if(searchedSize>maxScreenSize){
			searchedSize=maxScreenSize;
		}
		mainCamera.orthographicSize=searchedSize;
		// Every size change also repositions the minimap and recomputes the height, which depends
		// on the new size.
		UpdateGameView();
	}
	
	public void StartReturningToCatapult(){
		// This only switches from following to returning. The timer reset restarts the one-second
		// wait before the slide begins.
		if(controllers.gameController.cameraFollowProjectile){
			cameraReturnToCatapultTimer=0;
			controllers.gameController.cameraFollowProjectile=false;
			controllers.gameController.cameraReturnToCatapult=true;
			
		}
	}
	
	public void StopReturningToCatapult(){
		controllers.gameController.cameraFollowProjectile=false;
		controllers.gameController.cameraReturnToCatapult=false;
		controllers.gameView.cameraReturnToCatapultTimer=0;
		UpdateCameraSize();
	}
	
	/// <summary>
	/// Unlike StopReturningToCatapult, this also re-enables level scrolling and drops the active
	/// projectile, which ends following until a new projectile is set.
	/// </summary>
	public void StopFollowing (){	
		controllers.gameController.cameraFollowProjectile=false;
		controllers.gameController.cameraReturnToCatapult=false;
		controllers.gameView.cameraReturnToCatapultTimer=0;
		controllers.scrollLevel.enabled=true;
		controllers.catapultController.activeProjectile=null;
		
	}
	

	
	public void DisplayWeaponsSelection(bool isVisible,bool remember){
		cameraWeaponsSelection.enabled=isVisible;
		
		// Only remembered calls overwrite the stored visibility; temporary hides leave it
		// unchanged.
		if(remember)rememberedWeaponsSelectionVisible=isVisible;
	}
	
	private  void CameraFollowProjectile () {
		
		if(controllers.catapultController.activeProjectile){
			
			
			float projectileX=controllers.catapultController.activeProjectile.transform.position.x;
			
			
			// Following only moves the camera right, toward a projectile ahead of it. A projectile
			// behind the camera leaves it in place.
			if(mainCamera.transform.localPosition.x<projectileX){
				for (int i=0;i<swipePositions.Length;i++) {	
					// The lerp step is Time.deltaTime and is repeated once per swipePositions
					// entry, so each frame's approach depends on that array's length.
					mainCamera.transform.localPosition=Utils.SetX(mainCamera.transform.localPosition,Mathf.Lerp(mainCamera.transform.localPosition.x,projectileX,Time.deltaTime));
				}
			}
			
			var currentMaxProjectileHeight=Mathf.Abs(controllers.levelObjects.levelPosition.position.y-controllers.catapultController.activeProjectile.transform.position.y);
			
			
		}

	}
	
	private void CameraReturnToCatapult () {
		// For the first second the camera holds still. After that it slides left each second by
		// the 2D distance between cameraMin and cameraRight.
		cameraReturnToCatapultTimer+=Time.deltaTime;
		float speed=Utils.Get2DDistance(cameraMin.position,cameraRight.position);
		if(cameraReturnToCatapultTimer>1){
			mainCamera.transform.localPosition=Utils.SetX(mainCamera.transform.localPosition,mainCamera.transform.localPosition.x-Time.deltaTime*speed);
			
		}
		
		// The slide ends through StopFollowing once SceneMove reports that the view's right marker
		// has passed cameraMin.
		if(controllers.sceneMove.ReachedLeft()){
			StopFollowing();
			Debug.Log("reached left!");
				}
	}
	
	public void SetSquirrelRed(int squirrelID){
		// squirrelID indexes squirrelsGUI directly, so it must lie within that array.
		squirrelsGUI[squirrelID].SetSpriteIdByName("SquirrelKill");
	}
	
	public void SetSquirrelSaved(int squirrelID){
		squirrelsGUI[squirrelID].SetSpriteIdByName("Squirrel");
	}
	
}
