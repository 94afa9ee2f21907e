/*
 * Turns this object's renderer on when it starts.
 */
using UnityEngine;

public class DotEnabler : MonoBehaviour 
{
	void Start() 
	{
		renderer.enabled = true;	
	}
}
