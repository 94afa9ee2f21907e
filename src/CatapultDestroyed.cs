/*
 * Knocks the destroyed catapult's wheel sideways once and spins it as it rolls.
 */
using UnityEngine;

public class CatapultDestroyed : MonoBehaviour 
{
	public Rigidbody wheel2;
	
	void Start()
	{
		wheel2.AddForce(new Vector3(30000,0,0));
	}
	
	void Update()
	{
		// Spin follows the wheel's x velocity, so the spin stops when the wheel stops.
		wheel2.transform.Rotate(
			new Vector3(0, 0, - wheel2.velocity.x*Time.deltaTime));
	}
	
}
