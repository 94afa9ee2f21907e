/*
 * Wraps one pooled GameObject with an in-use flag and a saved velocity pair used while the pool is
 * paused; activation moves the object before enabling it, and deactivation disables it and frees
 * the slot.
 */
using UnityEngine;

public class PoolableObject 
{
	public GameObject pooledObject;
	public bool isInUse;
	Vector3 rememberedVelocity = new Vector3(0f,0f,0f);
	Vector3 rememberedAngularVelocity = new Vector3(0f,0f,0f);
	
	public PoolableObject(GameObject pooledObject)
	{
		this.pooledObject = pooledObject;
	}

	public void SaveVelocity()
	{
		// Needs a rigidbody; the pool calls this only for objects that have one.
		rememberedVelocity = pooledObject.rigidbody.velocity;
		rememberedAngularVelocity = pooledObject.rigidbody.angularVelocity;
	}
	
	public void LoadVelocity()
	{
		pooledObject.rigidbody.velocity = rememberedVelocity;
		pooledObject.rigidbody.angularVelocity = rememberedAngularVelocity;
	}
	
	public void ActivateObject(Vector3 objectPosition)
	{
		pooledObject.transform.position = objectPosition;
		pooledObject.SetActiveRecursively(true);
		isInUse = true;
	}


	public void DectivateObject()
	{
		pooledObject.SetActiveRecursively(false);
		isInUse = false;
	}
}
