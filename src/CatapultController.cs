/*
 * Runs a catapult as a per-frame state machine. While idle or dragging, how far the bunny is
 * pulled drives the spoon, the cog wheels, the bunny attack animation and the aiming parabola. On
 * release OnStopDrag saves that pull as the firing velocity; Update then launches at most one
 * pooled projectile and lerps the bunny back, and once the bunny is home the state returns to
 * Idle. When destroyed, the catapult is kept far away and game over is requested after a delay.
 * Init must run before Update, which uses the audio source that Init fetches; every other
 * component is reached through the shared Controllers hub.
 */
using UnityEngine;

/// <summary>
/// Drives Update: Idle and Drag show the aiming arc, Firing launches and returns the bunny,
/// Destroyed counts down to game over.
/// </summary>
public enum CatapultStates
{
	Idle,
	Drag,
	Firing,
	Destroyed,
}

public class CatapultController : MonoBehaviour
{
	CatapultStates catapultState = CatapultStates.Idle;
	int catapultNumber;
	public WeaponTypes selectedWeapon;
	public WeaponTypes previousWeapon;
	public GameObject bunnyContainer;
	public CatapultParts catapultParts;
	public WeaponPrefabs weaponPrefabs;
	float bunnyDragAmount = 0;
	public Transform bunnyMaxPos;
	/// <summary>
	/// Horizontal gap between the bunny container and bunnyMaxPos, recomputed at the start of each
	/// Update.
	/// </summary>
	public float bunnyDragDistance;
	/// <summary>
	/// Pull distance saved by OnStopDrag; a launch needs it above 10, so a very short pull never
	/// fires.
	/// </summary>
	float firingVelocity;
	public int velocityFactor = 3;//3 
	/// <summary>
	/// Keeps Firing from launching again every frame; cleared by OnDrag and when the bunny gets
	/// home.
	/// </summary>
	public bool projectileLaunched;
	public Controllers controllers;
	int triangleIterations = 15;
	public bool draggingBunny;
	public GameObject activeProjectile;
	tk2dSprite activeProjectileSprite;
					
	public GameObject catapult;//catapult
	public GameObject catapultDestroyed;
	bool setGameOver;
	
	public float originalCameraSize;
	
	public Animation bunnyAnimation;
	
	/// <summary>
	/// Per-catapult range from CatapultsRegistry that scales the parabola size.
	/// </summary>
	float catapultRangeCoef;//agent range

	public ParticleEmitter flame;//flame 1
	
	public GameObject circle;
	public GameObject miniMapBunny;
	
	AudioSource audioSource;
	
	public Transform catapultContainer;
	public Transform catapultVisualsContainer;
	public Vector3 startPosition;
	public Vector3 startPositionCatapultVisuals;
	/// <summary>
	/// Ensures the destroyed prefab is instantiated once.
	/// </summary>
	bool createdDestroyedCatapult;
	
	float axeScale = 1.6f;

	/// <summary>
	/// Floor for the size passed to ReDrawParabola.
	/// </summary>
	static float minParabolaSize = 0.88f;

	/// <summary>
	/// Seconds counted down in the Destroyed state before game over.
	/// </summary>
	float destroyedTimer = 3;
	
	public CatapultStates GetCatapultState()
	{
		return catapultState;
	}
	
	public void SetSoundEnabled(bool isEnabled)
	{
		audioSource.enabled = isEnabled;
	}
	
	/// <summary>
	/// Caches the sprite, camera size, range and audio source, and records the container start
	/// positions that Update puts back every frame.
	/// </summary>
	public void Init(int catapultNumber)
	{
		activeProjectileSprite = activeProjectile.GetComponent<tk2dSprite>();
		originalCameraSize = Camera.mainCamera.orthographicSize;
		this.catapultNumber = catapultNumber;
		catapultRangeCoef = CatapultsRegistry.GetCatapultRange(catapultNumber);
		

		// On devices where GetDeviceNew is true, the circle and mini-map bunny are hidden and the
		// visuals move to layer 23; otherwise the circle shows the selected catapult's sprite.
		if (DeviceTypes.GetDeviceNew())
		{
			circle.renderer.enabled = false;
			miniMapBunny.renderer.enabled = false;
			SetLayerRecursivelyX.SetLayerRecursively(controllers.gameController.catapultVisuals, 23);
			SetLayerRecursivelyX.SetLayerRecursively(bunnyAnimation.gameObject, 23);
		}
		else
		{
			circle.GetComponent<tk2dSprite>().SetSpriteIdByName("Catapult"+CatapultsRegistry.GetCatapultSelected());
		}
		
		audioSource = GetComponent<AudioSource>();
		
		startPosition = catapultContainer.localPosition;
		startPositionCatapultVisuals = catapultVisualsContainer.localPosition;
	}

	public void DestroyCatapult()
	{
		// Repeat calls do nothing; entering Destroyed also makes Update start the game-over
		// countdown.
		if(catapultState != CatapultStates.Destroyed)
		{
			catapultState = CatapultStates.Destroyed;
			catapult.transform.position = new Vector3(-9000000, -9000000, -9000000);
			
			if(!createdDestroyedCatapult)
			{
				// DrawCatapultRopes hides the rope as soon as this field is set.
				catapultDestroyed = Instantiate(
					controllers.gamePrefabs.catapultsDestroyed[CatapultsRegistry.GetCatapultSelected()], 
					controllers.gameView.catapultPosition.position,
					Quaternion.identity) as GameObject;
				createdDestroyedCatapult = true;
			}
		}
	}
	
	/// <summary>
	/// Returns a free object from the first pool whose prefab is named "Weapon" plus the weapon
	/// name, or null when no pool matches.
	/// </summary>
	PoolableObject FindFreeWeaponFromPool (WeaponTypes weaponType)
	{
		for (int i = 0; i < controllers.objectPool.pools.Length; i++) 
		{
			if (controllers.objectPool.pools [i].prefab.name  == ("Weapon" + weaponType.ToString ()))
			{
				return controllers.objectPool.pools [i].GetFreePoolObject ();
			}
		}
		return null;
	}
	
	void Update()
	{		
		bunnyDragDistance = Mathf.Abs(bunnyContainer.transform.position.x - 
			bunnyMaxPos.transform.position.x);
		// Distance from bunnyMinPos, reduced by 140 before it is used as the parabola offset.
		float bunnyMinDistance = Mathf.Abs(controllers.dragBunnyCS.bunnyMinPos.transform.position.x 
			- bunnyContainer.transform.position.x) - 140;
		if(catapultState == CatapultStates.Idle || catapultState == CatapultStates.Drag)
		{
			if(!audioSource.isPlaying)
			{
				audioSource.Play();
			}
			
			if(selectedWeapon != WeaponTypes.None)
			{
				catapultParts.loadedAmmo.active = true;
				
				// Example: drag 200, min distance 60, coefficient 1 gives 140 × 0.03 = 4.2; a
				// negative or small result is raised to 0.88.
				float parabolaSize = (bunnyDragDistance - bunnyMinDistance) * 0.03f * catapultRangeCoef;
				
				if(parabolaSize < minParabolaSize) 
				{
					parabolaSize = minParabolaSize;
				}
				
				// Scrubs the attack clip by pull distance, e.g. drag 200 sets time 0.6.
				bunnyAnimation[BunnyAnimationNames.attack].time = 
					bunnyDragDistance * 0.003f;
				controllers.drawParabola.ReDrawParabola(parabolaSize);
			}
			
			UpdateCatapultSpoonDragRotation();
		}
		else if(catapultState == CatapultStates.Firing)
		{
			UpdateCatapultFiringRotation();
			BringBunnyHome();
			// Launch needs the bunny still more than 65 away while returning; BringBunnyHome
			// shrinks this gap every frame.
			if(bunnyDragDistance > 65 && projectileLaunched == false && firingVelocity > 10)
			{		
				PoolableObject projectile = 
					FindFreeWeaponFromPool(selectedWeapon);
				
				// The reload timer is reset before the pool lookup, so an empty pool still uses up
				// the shot.
				controllers.gameController.SetCurrentReloadTimeZero(selectedWeapon);
				
				audioSource.Stop();
				
				audioSource.PlayOneShot(SoundsRegistry.GetSound("weapon_shut"));
				
				if(projectile == null)
				{
					Debug.Log("no pooled objects left");
					// Marked as launched anyway so that the lookup and the sound are not retried
					// every frame; returning here skips the position reset for this frame.
					projectileLaunched = true;
					return;
				}
				
				Vector3 startPos = catapultParts.loadedAmmo.transform.position;
				// The projectile starts 400 units further along z than the loaded ammo.
				startPos.z += 400;
				projectile.ActivateObject(startPos);
				activeProjectile = projectile.pooledObject;
				activeProjectile.SendMessage("Init");
		
				
				int damage = WeaponsInfo.GetDamage(selectedWeapon);
				activeProjectile.SendMessage("SetDamage", damage);
										
				ClearTrails();
				activeProjectile.transform.localRotation = Quaternion.identity;
				// The rotation is reset before reparenting into the level so that the projectile
				// moves with the level position.
				activeProjectile.transform.parent = 
					controllers.levelObjects.levelPosition.transform;
				
				catapultParts.loadedAmmo.active = false;
				
				projectileLaunched = true;
			}
			
			int bunnyHomeDistance = 2;
			
			// This block and the next both run on the frame the bunny gets home without a launch.
			if(bunnyDragDistance < bunnyHomeDistance && projectileLaunched == false)
			{
				controllers.gameView.DisplayWeaponsSelection(true, true);

				controllers.gameView.DisplayWeaponsSelection(true, true);
				ActivateScroll();
			}
			
			// Home means within 2 units of bunnyMaxPos; this returns the catapult to Idle and
			// turns scrolling and weapon selection back on.
			if(bunnyDragDistance < bunnyHomeDistance)
			{				
				projectileLaunched = false;
				catapultState = CatapultStates.Idle;
				controllers.gameView.DisplayWeaponsSelection(true, true);
				ActivateScroll();
			}
		}
		else if(catapultState == CatapultStates.Destroyed)
		{
			destroyedTimer -= Time.deltaTime;
			// setGameOver makes SetGameOver run once.
			if(destroyedTimer < 0 && !setGameOver)
			{
				controllers.gameController.SetGameOver();
				setGameOver = true;
			}
		}
		
		if(catapultState != CatapultStates.Destroyed)
		{
			// Every frame, unless destroyed, the containers are pinned to the positions recorded
			// in Init.
			catapultContainer.localPosition = startPosition;
			catapultVisualsContainer.localPosition = startPositionCatapultVisuals;
		}
		else
		{
			// While destroyed, everything is sent back to the far-away position each frame.
			catapultContainer.localPosition = new Vector3(-9000000, -9000000, -9000000);
			catapult.transform.position = new Vector3(-9000000, -9000000, -9000000);
			catapultVisualsContainer.localPosition = new Vector3(-9000000, -9000000, -9000000);
		}
	}
	
	/// <summary>
	/// Lerp with t = 10 × deltaTime: at 60 fps each frame closes about 17% of the remaining gap, so
	/// the bunny eases in and never quite reaches bunnyMaxPos.
	/// </summary>
	void BringBunnyHome()
	{
		int bunnyPullSpeed = 10;//high value makes the pull faster
		bunnyContainer.transform.position = Utils.SetX(bunnyContainer.transform.position,
		   Mathf.Lerp(bunnyContainer.transform.position.x, 
			bunnyMaxPos.transform.position.x, bunnyPullSpeed * Time.deltaTime));
	}
	
	public void SetCatapultEmpty()
	{
		selectedWeapon = WeaponTypes.None;
		catapultParts.loadedAmmo.active = false;
	} 
	
	public void ShowLoadedAmmo(bool show)
	{
		catapultParts.loadedAmmo.active = show;
	}
	
	/// <summary>
	/// Eases the spoon's z angle back to 0 with t = 20 × deltaTime; the catapult number picks which
	/// extra parts follow.
	/// </summary>
	void UpdateCatapultFiringRotation()
	{		
		int rotationSpeed = 20;
		catapultParts.catapultSpoon.transform.eulerAngles =
			Utils.SetZ(catapultParts.catapultSpoon.transform.eulerAngles, 
				Mathf.Lerp(catapultParts.catapultSpoon.transform.eulerAngles.z, 
			0, Time.deltaTime * rotationSpeed));//spoon settings
		
		if(catapultNumber == 0)//catapult #1
		{
			// Computed after the spoon has moved, so this cog wheel takes one more lerp step from
			// the spoon's new angle.
			catapultParts.catapultCogWheel2.transform.eulerAngles = 
				Utils.SetZ(catapultParts.catapultSpoon.transform.eulerAngles, 
				       Mathf.Lerp(catapultParts.catapultSpoon.transform.eulerAngles.z, 
				0, Time.deltaTime * rotationSpeed));
		}		
		else if(catapultNumber == 2)//catapult #3
		{
			// The target stays within 135 to 165 degrees; drag 0 gives 150.
			float zAngle = Mathf.Sin(bunnyDragDistance*0.1f) * 15f + 150f;
			Vector3 targetAngles = new Vector3(0, 0, zAngle);
			Vector3 newAngles = Vector3.Lerp(
				catapultParts.triangle.transform.eulerAngles, targetAngles,
				Time.deltaTime * rotationSpeed * .3f); 
			catapultParts.triangle.transform.eulerAngles = newAngles;
		}	
		else if(catapultNumber == 1)//catapult #2
		{
			catapultParts.catapultCogWheel1.transform.eulerAngles = 
				Utils.SetZ(catapultParts.catapultSpoon.transform.eulerAngles, 
				           Time.deltaTime * rotationSpeed);//spoon parts
			catapultParts.catapultCogWheel2.transform.eulerAngles =
				Utils.SetZ(catapultParts.catapultSpoon.transform.eulerAngles,
				           Time.deltaTime * rotationSpeed);
		}		
	}
	
	/// <summary>
	/// Maps pull distance straight to angles: drag 100 gives the spoon 30 degrees and the cog
	/// wheels ±100.
	/// </summary>
	void UpdateCatapultSpoonDragRotation()
	{
		catapultParts.catapultSpoon.transform.eulerAngles = 
			Utils.SetZ(catapultParts.catapultSpoon.transform.eulerAngles, 
			           bunnyDragDistance*.3f); //spoon settings
		if(catapultNumber == 0) //catapult #1
		{
			catapultParts.catapultCogWheel2.transform.eulerAngles =
				Utils.SetZ(catapultParts.catapultSpoon.transform.eulerAngles, - bunnyDragDistance);
		}		
		else if(catapultNumber == 2) //catapult #3
		{
			float zAngle = Mathf.Sin(bunnyDragDistance*0.1f) * 15f + 150f;
			Vector3 targetAngles = new Vector3(0, 0, zAngle);
			Vector3 newAngles = Vector3.Lerp(
				catapultParts.triangle.transform.eulerAngles, targetAngles,
				Time.deltaTime * 20 * .3f); 
			catapultParts.triangle.transform.eulerAngles = newAngles;
		}		
		else if(catapultNumber == 1) //catapult #2
		{
			catapultParts.catapultCogWheel1.transform.eulerAngles = 
				Utils.SetZ(catapultParts.catapultSpoon.transform.eulerAngles, bunnyDragDistance);//spoon parts
			catapultParts.catapultCogWheel2.transform.eulerAngles = 
				Utils.SetZ(catapultParts.catapultSpoon.transform.eulerAngles, - bunnyDragDistance);
		}		
	}
	
	public void OnDrag()
	{		
		// Trails are cleared only on the first call of a drag, because draggingBunny is set true
		// below.
		if(!draggingBunny)
		{
			ClearTrails();
		}
		
		projectileLaunched = false;
		catapultState = CatapultStates.Drag;
		bunnyAnimation.Play(BunnyAnimationNames.attack);
		draggingBunny = true;
		// Scrolling stays off until ActivateScroll runs when the bunny gets home.
		controllers.scrollLevel.enabled = false;
	}
	
	public void OnStopDrag()
	{
		firingVelocity = bunnyDragDistance;
		catapultState = CatapultStates.Firing;
		
		if(selectedWeapon != WeaponTypes.None)
		{
			// The camera follows a shot only when a weapon is loaded.
			controllers.gameController.cameraFollowProjectile = true;
		}
		
		draggingBunny = false;
		flame.emit = false;
		controllers.drawParabola.ClearParabola();
		audioSource.Stop();
	}
	
	public void SelectWeapon(WeaponTypes weaponType)
	{
		selectedWeapon = weaponType;
		// Assigned after selectedWeapon, so both fields end up holding weaponType.
		previousWeapon = selectedWeapon;
		
		// The flame and the loaded-ammo sprite change only if the weapon has finished reloading.
		if(controllers.gameController.IsWeaponReady(controllers.catapultController.selectedWeapon))
		{
			bool isBurning = WeaponsInfo.GetIsBurningInCatapult(weaponType);
			flame.emit = isBurning;
		
			activeProjectileSprite.SetSpriteIdByName(weaponType.ToString());
			catapultParts.loadedAmmo.active = true;
		}
	}
	
	void ClearTrails()
	{
		ClearTrail(TrailTypes.TrailLarge);
		ClearTrail(TrailTypes.TrailSmall);
	}
	
	/// <summary>
	/// Deactivates every pool whose name matches, not just the first one.
	/// </summary>
	void ClearTrail(TrailTypes trailType)
	{
		for (int i = 0; i < controllers.objectPool.pools.Length; i++) 
		{
			// Trail pools are matched by the trail type's name plus "Pool".
			if (controllers.objectPool.pools[i].name == trailType.ToString() + "Pool")
			{
				controllers.objectPool.pools[i].DeactivateObjects();
			}
		}
	}
	
	void ActivateScroll()
	{
		controllers.scrollLevel.enabled = true;
	}
	
	/// <summary>
	/// Draws a debug preview of a 45-degree shot. The launch speed is firingVelocity ×
	/// velocityFactor, and the shot runs along the ammo's local z axis.
	/// </summary>
	void DrawTrajectory()
	{
		float PI = Mathf.PI;
		float gravity = Physics.gravity.y;
		float velocity = firingVelocity * velocityFactor;
		float angle = 45;
		float Vy = velocity * Mathf.Sin(angle/180f*PI);
		float Vx = velocity * Mathf.Cos(angle/180f*PI);
		
		Vector3 start = 
			controllers.catapultController.catapultParts.loadedAmmo.transform.position;
		Transform ammoTransform  = controllers.catapultController.catapultParts.loadedAmmo.transform;
		
		// Gravity is negative, so this gives a positive time to the peak; the flight lasts twice
		// that.
		float timeDown = (-Vy) / gravity;
		float timeTotal = timeDown*2;
		// Example: speed 300 gives Vy ≈ 212.1, and with gravity −9.81 the peak is Vy²/19.62 ≈
		// 2293.
		float peakHeight = (Vy* timeDown + 0.5f * gravity*Mathf.Pow(timeDown,2));
		float flightDistance = Vx * timeTotal;
		
		Vector3 peak = new Vector3(0, peakHeight, flightDistance/2);
		Vector3 end = new Vector3(0, 0, Mathf.Abs(flightDistance));
		
		Vector3 endWorldPeak = ammoTransform.position + ammoTransform.TransformDirection(peak);
		Vector3 endWorld = ammoTransform.position + ammoTransform.TransformDirection(end);
		
		Debug.DrawLine(start, endWorldPeak, Color.blue);
		Debug.DrawLine(endWorldPeak, endWorld, Color.red);
	}
}
