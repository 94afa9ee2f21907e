using UnityEngine;

public class ActivateLenseFlare : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
	}
	
}
