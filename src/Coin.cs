/*
 * Runs a dropped coin's life. Init throws it with a random velocity; uncollected, it fades out and
 * is destroyed after 5 seconds. OnCollectCoin moves it into the GUI camera's space; Update then
 * flies it to the coins waypoint and adds coins on arrival. The glow pulses the whole time.
 */
using UnityEngine;

public class Coin : MonoBehaviour 
{
	public tk2dSprite sprite;
	public Controllers controllers;
	bool collected;
	Transform coinsWaypoint;
	Vector3 targetPosition;
	float life = 5;
	float colorOffset = 1;
	public Transform glow;
	bool glowIncreasing = true;
	float glowscale = 0.5f;
	
	public void Init(Controllers controllers)
	{
		Debug.Log("Creating coin!");
		int moveStepSpeed = 300;
		// Random horizontal speed between −300 and 300, with a fixed upward speed of 300.
		rigidbody.velocity = new Vector3(
			Random.Range(-moveStepSpeed, moveStepSpeed), moveStepSpeed, 0);
		this.controllers = controllers;
		coinsWaypoint = controllers.gameView.coinsWaypoint;
		targetPosition = coinsWaypoint.position;
		targetPosition.z += 50;
	}
	
	public void Start()
	{
		
	}
	
	void Update()
	{
		
		// The glow scale swings between about 0.5 and 1 at one unit per second.
		if(glowIncreasing)
		{
			glowscale += Time.deltaTime;
			if(glowscale > 1f)
			{
				glowIncreasing = false;
			}
		}
		else if(!glowIncreasing)
		{
			glowscale -= Time.deltaTime;
			if(glowscale < 0.5f)
			{
				glowIncreasing = true;
			}			
		}
		
		glow.localScale = new Vector3(glowscale, glowscale, glowscale);
	
		
		//destroy if lifespan is over
		if(!collected)
		{
			life -= Time.deltaTime;
			// Alpha follows the remaining life during the last second.
			if(life < 1)
			{
				sprite.color = new Color(1,1,1,life);
			}
			if(life < 0)
			{
				Destroy(gameObject);
			}
		}
		else
		{
			transform.position = Vector3.MoveTowards(transform.position, 
				                  targetPosition, Time.time * .3f);
			if(Utils.Get2DDistance(transform.position, targetPosition) < 3)
			{
				sprite.gameObject.layer = 16;
				// Integer Random.Range excludes its max, so this adds 65 to 89 coins.
				controllers.gameModel.coinsCollected += Random.Range(65, 90);
				controllers.gameController.UpdateCoinsText();
				Destroy(gameObject);
			}
		}
	}
	
	public void OnCollectCoin()
	{
		// The guard ensures the conversion and the sound happen once per coin.
		if(!collected)
		{
			float coinSize = 0.4f;
			transform.localScale = new Vector3(coinSize, coinSize, coinSize);
			Vector3 coinScreenPosition = controllers.gameView.mainCamera.WorldToScreenPoint(transform.position);
			Debug.Log("coinScreenPosition="+coinScreenPosition);
			// Converting through the screen point keeps the coin at the same place on screen when
			// it moves to the GUI camera.
			transform.position = controllers.gameView.guiGameCamera.ScreenToWorldPoint(coinScreenPosition);
			transform.position = Utils.SetZ(transform.position,
				controllers.gameView.guiGameCamera.transform.position.z + 100);
			SetLayerRecursivelyX.SetLayerRecursively(transform, 16);
			audio.PlayOneShot(SoundsRegistry.GetRandomCoinSound());
			rigidbody.isKinematic = true;
			collected = true;
		}
	}
}
