/*
 * Loads one named GameObject from an asset bundle and spawns it at objectPosition. Start uses a
 * PlayerPrefsX flag to choose the source: the local file if the flag is set, otherwise the web
 * path. After a successful web load, the bundle bytes are written to that file and the flag is
 * set, so later runs read from disk.
 */
using UnityEngine;
using System.Collections;
using System.IO;
#pragma warning disable 168 
 
/**
 * Loads an asset bundle from the hard drive, or downloads it if it isn't found there.
 *
 * Saves the asset on the hard drive + PlayerPrefs
 */
public class AssetBundleDownloaderTest : MonoBehaviour {
	private const string assetBundleNameEnding = ".assetbundle";
	private const string assetBundlePrefsString = "AssetBundleDownloaded";
		
	public Transform objectPosition;
	private WWW www;
	private AssetBundleRequest gameObjectRequest;
	private string offlinePath;
	private string onlinePath = "http://files.example/bundles/";
	private string assetBundleName = "TestAsset";
	
	private AssetBundleRequest request;
	
	void Start() {
		offlinePath = Application.persistentDataPath + "/" + assetBundleName + assetBundleNameEnding;
		
		if (!IsAssetDownloaded(assetBundleName)) {
			StartCoroutine(LoadAsset(false));
		} else {
			StartCoroutine(LoadAsset(true));
		}
		Debug.Log(offlinePath);
	}
	
	private bool IsAssetDownloaded(string assetBundleName) {
		// The key joins the prefix and the bundle name, for example
		// AssetBundleDownloadedTestAsset. It is false until first set.
		return PlayerPrefsX.GetBool(assetBundlePrefsString + assetBundleName, false);
	}

	
	private IEnumerator LoadAsset(bool isOnHardDrive) {
		string strPath;
		if (!isOnHardDrive) {
			strPath = onlinePath + assetBundleName + assetBundleNameEnding;
		} else {
			strPath = "file://" + offlinePath;
		}
		
		Debug.Log(strPath);
		
		www = new WWW(strPath);
		yield return www;
		// On error nothing is spawned or cached, so the flag stays unset and the next run
		// downloads again.
		if (www.error != null) {
			Debug.Log(www.error);
			yield break;
		}
		
		request = www.assetBundle.LoadAsync(assetBundleName, typeof(GameObject));
		yield return request;
		
		if (request.asset != null) {
			Instantiate(request.asset, objectPosition.position, Quaternion.identity);
			
			if (!isOnHardDrive) {
		        FileStream cache = new FileStream(offlinePath, FileMode.Create);

		        cache.Write(www.bytes, 0, www.bytes.Length);
		        cache.Close();
		        Debug.Log ("Cache saved: " + offlinePath);
				
				// This is set only after the file write, so an exception during the write leaves
				// the flag false.
				PlayerPrefsX.SetBool(assetBundlePrefsString + assetBundleName, true);
			}
		}
	}
}
