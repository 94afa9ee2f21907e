using UnityEngine;


/// <summary>
/// Spins its own transform about local Z at speed degrees per second.
/// </summary>
public class CubeRotator : MonoBehaviour
{
	private Transform cube;
	public float speed = 15f;
	private bool shouldRotate = true;
	// Use this for initialization
	void Start ()
	{
		cube = GetComponent<Transform>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(shouldRotate){
			// Multiplying by deltaTime keeps the spin rate independent of frame rate.
			cube.Rotate(Vector3.forward, Time.deltaTime * speed);
		}
	}
	
	public void togglePauseRotation(){
		Debug.Log("toggle pause");
		shouldRotate = !shouldRotate;
	}
}
