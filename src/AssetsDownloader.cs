/*
 * Shows a full-screen loading texture from Resources while the main menu loads. Start loads the
 * texture and starts the menu load, and OnGUI draws the texture each GUI pass if it was found.
 */
using UnityEngine;

public class AssetsDownloader : MonoBehaviour
{   
		public Texture2D texture;
		// Use this for initialization
		void Start () {
				texture = Resources.Load("Loader/Loading") as Texture2D;
		
				Loader.LoadMainMenu ();	
		}
	
		void OnGUI () {
				
				if (texture) {
						GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), texture);
				}

		}

		private void GetAsset(AssetAndName assetAndName) {

		}
		

		private void LoadNextAssetBundle() {

		}
}
