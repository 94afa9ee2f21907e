/*
 * At start, keeps the screen from sleeping, clears the returning-from-game flag and initializes
 * in-app billing. After two seconds it loads the splash scene, detecting the device type on every
 * frame until then.
 */
using UnityEngine;

public class LorriNoController : MonoBehaviour {

		private float logoTime;

		private static int callCount = 0;

		public void Start(){
				Screen.sleepTimeout = -1;
				Loader.SetReturningFromGameFalse();

				IABAndroid.init("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
		}

		// Update is called once per frame
		void Update () {

				DeviceTypes.DetermineDeviceType();
			
			
				logoTime += Time.deltaTime;
				if(logoTime > 2){
					
						Application.LoadLevel(LevelNames.forestZombiesSplash);
				}
		}
}
