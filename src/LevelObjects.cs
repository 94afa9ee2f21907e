/*
 * Reparents the background and game elements under levelPosition so they move with it. When the
 * view has no background, neither object is moved.
 */
using UnityEngine;

public class LevelObjects : MonoBehaviour {
	
	public Controllers controllers;
	public Transform levelPosition;
	public GameObject gameElements;
	public Transform bossPosition;
	
	// Use this for initialization
	public void Init () {
		if(controllers.gameView.background==null)return;
		controllers.gameView.background.transform.parent=levelPosition.transform;	
		gameElements.transform.parent=levelPosition.transform;
	}

}
