/*
 * Tracks the camera's horizontal distance from the background centre every frame, which GameView
 * reads when sizing the camera. For background numbers 2, 3 and 4 it also moves three layers by
 * fractions of the camera x. It also swaps the minimap background sprite by number.
 */
using UnityEngine;

public class Parallax : MonoBehaviour {

	public Transform swipePosition;
	

	public GameObject[] layers;
	public GameObject backgroundCenter;
	public Camera mainCamera;
	public float centerDistance;
	public Transform levelElements;
	private float[] layersStartX;
	
	//MINIMAP
	public int backgroundNumber;
	public int heightAdjust;
	public tk2dSprite miniMapbackground;
	
	public void SetMiniMapBackground(int backgroundNumber){
		// Loads the shared atlas from Resources and then selects the sprite named by the number,
		// so 3 selects "MiniMap3".
		tk2dSpriteCollectionData collection = (tk2dSpriteCollectionData)Resources.Load("GameElements/GameElementsAtlas_Data/data", typeof(tk2dSpriteCollectionData));
		miniMapbackground.SwitchCollectionAndSprite(collection,0);
		miniMapbackground.SetSpriteIdByName("MiniMap"+backgroundNumber);
	}
	
	public int GetHeightAdjust(){
		return heightAdjust;
	}
	
	
	void Start () {	
		mainCamera=Camera.mainCamera;
		layersStartX=new float[layers.Length];
		
		for(int i=0;i<layers.Length;i++){
			layersStartX[i]=layers[i].transform.localPosition.x;
		}
		
		
		miniMapbackground.renderer.enabled=true;
	}
	
	void Update () {
		
		// Absolute distance, so being left or right of the centre widens the camera equally.
		centerDistance=Mathf.Abs(mainCamera.transform.position.x-backgroundCenter.transform.position.x);	
		
		// Other background numbers keep their layers still.
		if(backgroundNumber==2||backgroundNumber==3||backgroundNumber==4)UpdateParallaxLayers();

	}
	

	private void UpdateParallaxLayers () {
		// Layer 1 is left alone. At camera x 1000, layer 0 goes to -1600, layer 2 to 200 and layer
		// 3 to -200. Indexing up to 3 requires at least four layers.
		layers[0].transform.localPosition=Utils.SetX(layers[0].transform.localPosition,mainCamera.transform.position.x *0.1f-1700);	
		layers[2].transform.localPosition=Utils.SetX(layers[2].transform.localPosition,mainCamera.transform.position.x *0.2f);
		layers[3].transform.localPosition=Utils.SetX(layers[3].transform.localPosition,mainCamera.transform.position.x *0.3f-500);

	}
}
