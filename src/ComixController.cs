/*
 * Swaps the placeholder comic object for a device-specific comic prefab loaded from Resources,
 * keeping its old position, and points the page buttons' messages back at this object. Each frame,
 * once loading is done, the main camera eases toward the current page. SetComixPage changes the
 * page only if at least 0.3 s have passed since the last accepted change; clickTimer is advanced
 * in Update and reset on each accepted change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ComixController : MonoBehaviour {

	public GameObject comix;
	public ComixPages comixPages;
	public int currentComixPage=0;
	public float clickTimer=0f;
	public AssetLoader assetLoader;
	public AssetBundle assetBundle;
	float minClickTimer = 0.3f;
	bool comixLoaded = false;
	string comixName;

	void InitComix(){
		comixName = "Comix" + DeviceTypes.GetDeviceType().ToString();
		GameObject loadedComix = Resources.Load("Comix/"+comixName) as GameObject;
		Debug.Log("loadedComix " +comixName +" is null="+ (loadedComix==null));
		Vector3 oldPos = comix.transform.position;
		Destroy(comix);
		comix = Instantiate(loadedComix,oldPos,Quaternion.identity) as GameObject;
		comixPages= comix.GetComponent<ComixPages>();
		// The first four pages carry tk2dButtonComix and the fifth a different button type, so
		// pages must hold at least five entries.
		for(int i=0;i<4;i++)
			comixPages.pages[i].gameObject.GetComponent<tk2dButtonComix>().targetObject=gameObject;
		comixPages.pages[4].gameObject.GetComponent<tk2dButtonSingleTexNoScale>().targetObject=gameObject;
		comixLoaded = true;
	}



	// Use this for initialization
	void Start () {
		InitComix();
	}
	
	// Update is called once per frame
	void Update () {
		clickTimer+=Time.deltaTime;
		if(comixLoaded){
			UpdateComix();
		}
	}

	void SetComixPage(int comixPage){
		// With clickTimer at 0.2 the call is ignored; at 0.35 the page changes and the timer
		// restarts from zero.
		if(clickTimer < minClickTimer){
			return;
		}
		currentComixPage = comixPage;
		clickTimer = 0f;
	}

	void UpdateComix(){
			// Using Time.deltaTime as the lerp factor moves the camera a fraction of the remaining
			// gap each frame, about 1/60 of it at 60 fps; z is kept unchanged.
			Camera.mainCamera.transform.position = new Vector3(Mathf.Lerp(Camera.mainCamera.transform.position.x,comixPages.pages[currentComixPage].transform.position.x,Time.deltaTime),
															   Mathf.Lerp(Camera.mainCamera.transform.position.y,comixPages.pages[currentComixPage].transform.position.y,Time.deltaTime),
															   Camera.main.transform.position.z);
	}

//BUTTONS--
	public void LoadMainMenu(){
		Loader.LoadMainMenu();
	}
//--

	IEnumerator FinalLoad(){
		yield return 0;
		yield return new WaitForSeconds(2.0f);
	}
}
