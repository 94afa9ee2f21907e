/*
 * Makes a coin collectable on touch or hover. It raycasts the pointer against this object's
 * collider every frame and collects the coin on a hit.
 */
using UnityEngine;

public class CoinButton : MonoBehaviour 
{
	public Coin coin;
	Camera viewCamera;
	void Start() 
	{
        if (viewCamera == null)
        {
            // Uses the nearest ancestor that has a camera, falling back to Camera.main.
            Transform parent = transform;
            while (parent && parent.camera == null) {
                parent = parent.parent;
            }
            if (parent && parent.camera != null) {
                viewCamera = parent.camera;
            }
            if (viewCamera == null) {
                viewCamera = Camera.main;
            }
        }
    }
	
	void Update () 
	{
		Ray ray = viewCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        // The test runs without any button check, so the pointer only needs to be over the coin.
        if (collider.Raycast(ray, out hit, 1e8f))
		{
            coin.OnCollectCoin();
        }
		// With exactly two touches, the second touch is tested as well.
		if(Input.touchCount == 2)
		{
            ray = viewCamera.ScreenPointToRay(Input.touches[1].position);
            if (collider.Raycast(ray, out hit, 1e8f))
			{
                coin.OnCollectCoin();
            }
        }
    }
}
