/*
 * Keeps a fixed set of prefab instances and lends them out. CreatePoolObjects builds them, and
 * ReplaceObjectsWithPooled turns scene placeholders into stored positions. UpdateObjects, called
 * from outside, lends an instance to each position that comes within visibilityDistance of
 * visualCenter and takes it back once the position is farther away. Pausing freezes in-use bodies
 * while keeping their velocities, and DeactivateObjects returns every lent instance.
 */
using UnityEngine;

public class ObjectPool:MonoBehaviour 
{
	public PoolableObject[] poolObjects;
	public ScenePoolableObject[] scenePoolableObjects;
	public GameObject prefab;
	public int chacheAmount = 10;
	public int visibilityDistance = 30;
	public Transform visualCenter;
	public bool createOnStart = true;

	public Controllers controllers;

	void Start()
	{
		if(createOnStart)
		{
			CreatePoolObjects();
		}
	}

	public void SetPrefab(GameObject prefabToSet)
	{
		prefab = prefabToSet;
		CreatePoolObjects();
	}

	public void CreatePoolObjects()
	{
		poolObjects = new PoolableObject[chacheAmount];
		for (int i=0;i<chacheAmount;i++)
		{
			// Instances wait at y -100, spaced 10 apart along z, and are deactivated at once; the
			// messages reach BasePoolableObject's setters, so each instance knows its pool and
			// slot.
			GameObject newPoolObject = Instantiate(prefab, new Vector3(0,-100,i*10), Quaternion.identity) as GameObject;
			newPoolObject.transform.parent = this.transform;
			newPoolObject.SendMessage("SetPool", this);
			newPoolObject.SendMessage("SetPoolIndex", i);
			newPoolObject.SendMessage("SetControllers", controllers);
			poolObjects[i] = new PoolableObject(newPoolObject);
			poolObjects[i].DectivateObject();
		}
	}

	public void ReplaceObjectsWithPooled(GameObject[] ObjectsToPool)
	{
		scenePoolableObjects = new ScenePoolableObject[ObjectsToPool.Length];
		for (int i=0;i<ObjectsToPool.Length;i++)
		{
			scenePoolableObjects[i] = new ScenePoolableObject(ObjectsToPool[i].transform.position);
			Destroy(ObjectsToPool[i]);
		}
	}

	public void UpdateObjects()
	{
		if(scenePoolableObjects!=null)
		{
			for (int i = 0; i < scenePoolableObjects.Length; i++) 
			{
				// A position exactly at visibilityDistance matches neither branch and keeps its
				// state; when no instance is free, the position stays inactive and is tried again
				// on the next call.
				if (Vector3.Distance(visualCenter.position, scenePoolableObjects[i].position) < visibilityDistance && !scenePoolableObjects[i].isActive)
				{
					PoolableObject freePoolObject = GetFreePoolObject();
					if(freePoolObject != null)
					{
						scenePoolableObjects[i].ActivateObject(freePoolObject);
					}
				}
				else if (Vector3.Distance(visualCenter.position, scenePoolableObjects[i].position) > visibilityDistance && scenePoolableObjects[i].isActive)
				{
					scenePoolableObjects[i].DectivateObject();
				}
			}
		}
	}
	
	public PoolableObject GetFreePoolObject()
	{
		// Returns the first slot not in use, or null when all chacheAmount slots are lent.
		for (int i=0;i<chacheAmount;i++)
		{
			if(!poolObjects[i].isInUse)
			{
				return poolObjects[i];
			}
		}
		return null;
	}

	public void SetObjectsPaused(bool isPaused)
	{
		if(poolObjects!=null)
		{
			for (int i = 0; i < chacheAmount; i++) 
			{
				if (poolObjects[i]!=null && poolObjects[i].isInUse)
				{
					GameObject poolObject = poolObjects[i].pooledObject;
					Debug.Log("poolObject="+poolObject.name);

					if(poolObject.rigidbody!=null)
					{
						if(isPaused)
						{
							// Velocity is saved before the body turns kinematic and written back
							// only after it is simulated again.
							poolObjects[i].SaveVelocity();
						}
						poolObject.rigidbody.isKinematic = isPaused;
						if(!isPaused)
						{
							poolObjects[i].LoadVelocity();
						}
					
						if(this.GetComponent<ParticleEmitter>())
						{
							this.GetComponent<ParticleEmitter>().enabled = !isPaused;						
						}				
					}

				}
			}
		}

	}
	
	public void DeactivateObjects()
	{
		if(poolObjects!=null)
		{
			for (int i = 0; i < chacheAmount; i++) 
			{
				if (poolObjects[i]!=null && poolObjects[i].isInUse)
				{
					poolObjects[i].DectivateObject();
				}
			}
		}

	}
}
