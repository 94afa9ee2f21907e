/*
 * Quits the application when OnButtonOk is invoked, for example from a button.
 */
using UnityEngine;

public class DownloadFailedController : MonoBehaviour {

		public void OnButtonOk(){
				Application.Quit ();
		}

}
