/*
 * Loads the ZomBook prefab from Resources at "ZomBook/ZomBook" and instantiates it on Start.
 */
using UnityEngine;
public class ZomBookLoader : MonoBehaviour {

	public AssetBundle assetBundle;
	string zomBookName ="ZomBook";
	private void Start () {
		GameObject loadedZombook= Resources.Load(zomBookName+"/"+zomBookName)as GameObject;
		Debug.Log(loadedZombook.name);
		Instantiate(loadedZombook);
	}
}
