using UnityEngine;

public class ForestZombiesSplash : MonoBehaviour {

		private float logoTime;
		
		// Update is called once per frame
		void Update () {
	
				logoTime += Time.deltaTime;
				// Holds this splash for three seconds before loading the startup level.
				if(logoTime > 3){					
						Application.LoadLevel(LevelNames.startup);
				}
		}
}
