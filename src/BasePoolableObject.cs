/*
 * Base for pooled objects: ObjectPool passes each instance its pool, index and controllers by
 * message, and DeactivateObject uses the index to return the instance through the pool's wrapper.
 */
using UnityEngine;

public class BasePoolableObject:MonoBehaviour {
	
	public Controllers controllers;
	public int poolIndex;
	protected ObjectPool objectPool;
	
	public void SetControllers(Controllers controllers)
	{
		this.controllers = controllers;
	}

	public void SetPoolIndex(int index)
	{
		poolIndex = index;
	}

	public void SetPool(ObjectPool pool)
	{
		objectPool = pool;
	}
	
	public void DeactivateObject()
	{
		objectPool.poolObjects[poolIndex].DectivateObject();
	}
}
