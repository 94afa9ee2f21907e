/*
 * Instantiates a prefab by name, from Resources or from a given asset bundle, only when no scene
 * object already has that name, and gives the clone the same name.
 */
using UnityEngine;

public static class CreatePersistentObject 
{
	public static void Create(string objectName)
	{
		if (!GameObject.Find (objectName)) {
			// The Resources path repeats the name as folder and file, so a name X loads X/X.
			GameObject 	prefab=Resources.Load (objectName + "/" + objectName) as GameObject;
			GameObject clone=Object.Instantiate (prefab) as GameObject;
			clone.name = objectName;
		}
	
	}

	public static void Create(string objectName,AssetBundle assetBundle)
	{
		if (!GameObject.Find (objectName)&&assetBundle!=null&&assetBundle.Contains(objectName)) {
			GameObject prefab=assetBundle.Load(objectName) as GameObject;
			GameObject clone=Object.Instantiate (prefab) as GameObject;
			clone.name = objectName;
		}
		
	}
}
