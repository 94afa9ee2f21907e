using UnityEngine; 
using System.Collections;


public class AssetLoader : MonoBehaviour {

	const string onlinePath = "http://assets.example/ForestZombies/ForestZombiesAssets/";
	const string assetBundleNameEnding = ".assetbundle";
	
	public string assetBundleName = "AssetName";

	private bool onlineAccessAvailable;

	private bool loaded;

	public GameObject target; //type gameObject

	private AssetBundle assetBundle;
	
	//Can only be called once per AssetBundle.
	public void DownloadAsset(string assetName, GameObject target) {
		this.assetBundleName = assetName;
		this.target = target;
		StartCoroutine(LoadAsset (assetBundleName));
	}
	
	IEnumerator LoadAsset(string bundleName) {
		// Uses the assetBundleName field set by DownloadAsset. A bundle Loader already holds is
		// not downloaded again, and the target gets OnAssetAlreadyExists instead.
		if (Loader.GetAssetBundle(assetBundleName))
		{
			target.SendMessage("OnAssetAlreadyExists");
		}
		else if (!Loader.GetAssetBundle(assetBundleName))
		{
			string path = onlinePath + assetBundleName + assetBundleNameEnding;
			// Unity caches by URL and version number; a bundle cached under another version is
			// downloaded again.
			WWW www = WWW.LoadFromCacheOrDownload(path, 37);
			yield return www;
			
			if (www.error != null) {   //if the resource is not available									
				string errorString = "ERROR (" + assetBundleName + ")=" + www.error;				
				// Any failed download sends Loader to the downloadFailed level.
				Loader.SetLoadLevel(LevelNames.downloadFailed);
				Debug.Log (errorString);
				Debug.Log (bundleName);
			} else {
				assetBundle = www.assetBundle;
			
				assetBundle.LoadAll(typeof(GameObject));
				// loaded limits GetAsset to one message per loader; without a target the bundle is
				// kept but nobody is told.
				if (!loaded && target != null)
				{
					AssetAndName assetAndName = new AssetAndName(assetBundle, assetBundleName);  //send the assetBundle first to the gameObject class
					target.SendMessage ("GetAsset", assetAndName);
					loaded = true;
				}
			}
		}
	}
	
	//Call this once ready to receive asset.
	public AssetBundle RetrieveAsset() {
		CheckAssetLoaded();
		//put it in the static list here to access from other scripts in this scene
		Loader.AddAssetBundleToList(this.assetBundleName, assetBundle);
		return this.assetBundle;
	}
	
	IEnumerator CheckAssetLoaded() {
		yield return assetBundle;
	}

}
