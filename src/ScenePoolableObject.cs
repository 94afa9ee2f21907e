/*
 * A fixed scene position that borrows a pool object while visible; DectivateObject expects one to
 * be assigned, which ObjectPool ensures by calling it only while isActive.
 */
using UnityEngine;

public class ScenePoolableObject 
{
	public Vector3 position;
	public bool isActive;
	public PoolableObject assignedPoolObject;
	
	public ScenePoolableObject(Vector3 position)
	{
		this.position = position;
	}
	
	public void ActivateObject(PoolableObject assignedPoolObject)
	{
		this.assignedPoolObject = assignedPoolObject;
		this.assignedPoolObject.ActivateObject(position);
		isActive = true;
	}
	
	public void DectivateObject()
	{
		assignedPoolObject.DectivateObject();
		assignedPoolObject = null;
		isActive = false;
	}
}
