using UnityEngine;

public class FallenLimb : MonoBehaviour {

		/// <summary>
		/// The limb stays for one second and is then destroyed.
		/// </summary>
		private float timer = 1.0f;

		// Update is called once per frame
		void Update () {
				timer -= Time.deltaTime;
				if(timer < 0){
						Destroy(gameObject);
				}
		}
}
