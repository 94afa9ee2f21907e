/*
 * Shared behaviour for a thrown, pooled weapon. InitMotion copies the drawn parabola into a path.
 * FixedUpdate then moves the weapon along that path by script and hands it to physics near the
 * end. Once it has lain low for long enough, it switches to Active and runs the subclass's
 * InitWeaponActive and then UpdateWeaponActive each step. Subclasses supply three abstract hooks
 * and choose from the zombie and boss hit tests below, which compare 2D distances against
 * weapon-specific ranges. Updates run only while weaponInUse is set and the game is not paused,
 * and DeactivateObject clears that flag and hands the object back to its pool.
 */
using UnityEngine;

public abstract class BaseWeapon : MonoBehaviour {
	public WeaponTypes weaponType;
	public Controllers controllers;
	/// <summary>
	/// Seconds a weapon must spend below groundClearance, after its first 2 s of flight, before it
	/// turns Active; Mine sets this to 0 in its Start.
	/// </summary>
	protected int timeToStopMax = 2;
	float timeToStop;
	/// <summary>
	/// Height under which the ground timer runs; Rock, Suriken and Torch raise it to .15 in Init
	/// and Mine drops it to -100.
	/// </summary>
	protected float groundClearance=.06f;
	/// <summary>
	/// Flying follows the path, Active runs the subclass hooks, and Disappearing fades the weapon
	/// and pools it.
	/// </summary>
	public enum WeaponBehaviours {
		Flying,
		Active,
		Disappearing,
		AttachedToZombie
	}
	
	
	public WeaponBehaviours weaponBehaviour;
	public GameObject weaponImage;
	public tk2dSprite weaponSprite;
	public int poolIndex;
	protected ObjectPool objectPool;
	Vector3 lastTrailPos=new Vector3(0,0,0);
	int trailSpacing=50;
	Vector3 originalScale;
	
	int currentParticleN=0;
	
	int currentParabolaPoint=0;
	
	/// <summary>
	/// A copy of the parabola points pushed 400 along z, followed at speedAlongPath units per
	/// second while the body is kinematic.
	/// </summary>
	Vector3[] path;
	const int speedAlongPath = 800;
	float flightTime=0;
	
	int damage=1;
	
	/// <summary>
	/// Distance at which the current node counts as reached; after each advance it becomes 5% of
	/// the new segment's length.
	/// </summary>
	float nodeReachedDistance = 10;
	
	//collision detection points for determining collisions
	public abstract void UpdateWeaponFlyingCollisions();
	
	public abstract void UpdateWeaponActive();
	
	public abstract void InitWeaponActive();
		
	
	/// <summary>
	/// Must run before the first FixedUpdate of a throw: it sets weaponInUse, puts the body under
	/// script control and rebuilds path from controllers.drawParabola, so SetControllers must
	/// already have been called.
	/// </summary>
	public void InitMotion() {

		weaponInUse = true;
		rigidbody.isKinematic=true;
		rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
		flightTime=0;
		
		collider.material.bounciness=.8f;
		collider.material.dynamicFriction=1f;
		
		
		path = new Vector3[controllers.drawParabola.points.Length];
		for( int i = 0; i < controllers.drawParabola.points.Length; i++ ) {
			path[i] = controllers.drawParabola.points[i].position;
			path[i].z += 400;
		}
		// The flight starts by steering toward path index 4, so the first four points are never
		// targeted.
		currentParabolaPoint=4;
		// Saved so that DeactivateObject can undo the shrinking done by DisappearWeapon.
		originalScale=weaponImage.transform.localScale;
		
		timeToStop=timeToStopMax;
		weaponBehaviour=WeaponBehaviours.Flying;
		if (weaponImage!=null){
			weaponImage.active=true;
		}
		if (weaponSprite!=null){
			weaponSprite.color=Color.white;
		} 
	} 	
		
	// Use this for initialization
	public void Start () {
		
	}
	
	public void SetDamage(int damage){
		this.damage=damage;
	}
	
	bool weaponInUse=false;
	
	/// <summary>
	/// Runs each step while Flying. In kinematic mode it spins the weapon and steps it toward
	/// path[currentParabolaPoint]; in physics mode it only handles the return from a pause.
	/// </summary>
	void MoveAlongPath () {
		if(rigidbody.isKinematic){
			
			

			Vector3 nextNode = path[currentParabolaPoint]; 

				transform.Rotate (new Vector3(0,0,-200*Time.deltaTime));
				// When Close to Destination Node, Set New Target
				if (Vector3.Distance(transform.position, nextNode) < nodeReachedDistance){
					if (currentParabolaPoint<controllers.drawParabola.points.Length-1){		
						currentParabolaPoint++;
						
						nextNode = path[currentParabolaPoint];
					
						nodeReachedDistance=Vector3.Distance(path[currentParabolaPoint-1],path[currentParabolaPoint])*.05f;
												
					}
				
				}
				
				// MoveTowards stops at nextNode rather than overshooting it, however large the
				// step.
				transform.position = Vector3.MoveTowards(transform.position, nextNode, speedAlongPath * Time.smoothDeltaTime);
				
				 
				
				// The index reaches the last point as soon as the second-to-last node is reached,
				// so after one step toward the final point the weapon is released to physics with
				// a fixed forward-and-down push and spin. Turning isKinematic off keeps this block
				// from running again.
				if (currentParabolaPoint==controllers.drawParabola.points.Length-1){
					controllers.gameController.PlayHitGround();
					rigidbody.isKinematic=false;
					rigidbody.velocity=new Vector3(500,-500,0);
					rigidbody.angularVelocity= new Vector3(0,0,-1000);
					}
		} else {
			// Pausing sets lastFramePaused, and the first unpaused frame turns kinematic back on
			// for a weapon still on its path; past the last node it stays with physics.
			if (lastFramePaused){
				rigidbody.isKinematic=currentParabolaPoint<controllers.drawParabola.points.Length-1;
				lastFramePaused=false;
			}
		}
	}
	
	/// <summary>
	/// Order matters here: the trail is measured from the position before this step's move, while
	/// the subclass collision test sees the new position.
	/// </summary>
	void UpdateWeaponFlying () {
			flightTime+=Time.deltaTime;
			UpdateWeaponTrail();
			MoveAlongPath();
			UpdateWeaponFlyingCollisions();
			
			// Example: with timeToStopMax 2, the weapon turns Active once it has flown for over 2
			// s and then spent a further 2 s of steps below groundClearance. The timer does not
			// reset if the weapon rises again.
			if(transform.position.y<groundClearance && flightTime>2) {
					timeToStop-=Time.deltaTime;
			}
			// This runs only once, because after the switch to Active, UpdateWeapon no longer
			// calls this method.
			if (timeToStop<0) {
				weaponBehaviour=WeaponBehaviours.Active;
				if (!rigidbody.isKinematic){
					rigidbody.velocity=Vector3.Lerp(rigidbody.velocity,new Vector3(0,0,0),Time.deltaTime);
				}
				controllers.gameView.StartReturningToCatapult();
				
				
				
				controllers.gameView.DisplayWeaponsSelection(true, true);
				
				InitWeaponActive();
			}
	
	}

	
	public void SetControllers(Controllers controllers){
		this.controllers=controllers;
	}
	
	public void SetPoolIndex(int index){
		this.poolIndex=index;
	}
	
	public void SetPool(ObjectPool pool){
		this.objectPool=pool;
	}
	
	/// <summary>
	/// Re-enables updates only while the weapon is still Flying; once it is Active or later, this
	/// changes nothing.
	/// </summary>
	public void TryActivate () {
		
		
		if (weaponBehaviour==WeaponBehaviours.Flying){
			
			weaponInUse=true;
			
		} 
		
		
	}
	
	bool lastFramePaused=false;
	
	/// <summary>
	/// Dispatches on weaponBehaviour. In Active, a released body's velocity is eased toward zero by
	/// a deltaTime fraction each step before the subclass hook runs.
	/// </summary>
	void UpdateWeapon () {
		
		if (weaponBehaviour==WeaponBehaviours.Flying)
			UpdateWeaponFlying();
		else if (weaponBehaviour==WeaponBehaviours.Active) {	
			if (!rigidbody.isKinematic){
				rigidbody.velocity=Vector3.Lerp(rigidbody.velocity,new Vector3(0,0,0),Time.deltaTime);
			}
			UpdateWeaponActive();
		} else if (weaponBehaviour==WeaponBehaviours.Disappearing) {		
			DisappearWeapon();
		}
	}
	
	/// <summary>
	/// Every weapon timer is driven from here, and inside FixedUpdate Unity's Time.deltaTime
	/// reports the fixed step. Any step that is paused, or that comes after the weapon has been
	/// pooled, sets lastFramePaused, which MoveAlongPath reads on resume.
	/// </summary>
	void FixedUpdate () {
		if (!controllers.gameModel.isGamePaused && weaponInUse){
			UpdateWeapon();
		} else{
			if (!lastFramePaused)
				lastFramePaused=true;
		}
	}
	
	
	
	/// <summary>
	/// Alpha drops by 1 per second while each frame takes deltaTime of the scale off it, so a fully
	/// opaque sprite is pooled after about one second.
	/// </summary>
	protected void DisappearWeapon () {
			weaponSprite.color=new Color(weaponSprite.color.r,weaponSprite.color.g,weaponSprite.color.b,weaponSprite.color.a-(Time.deltaTime));
			weaponImage.transform.localScale-=weaponImage.transform.localScale*Time.deltaTime;
			if (weaponSprite.color.a<0){
				DeactivateObject();
			}
	}
	
	/// <summary>
	/// Clearing weaponInUse stops the FixedUpdate updates. The pool entry is reached through
	/// objectPool and poolIndex, so SetPool and SetPoolIndex must have been called first.
	/// </summary>
	protected void DeactivateObject () {
			weaponInUse=false;
			rigidbody.isKinematic=true;
			weaponImage.transform.localScale=originalScale;
			objectPool.poolObjects[poolIndex].DectivateObject();
	}
	
	/// <summary>
	/// Drops a smoke puff every 50 units travelled: four large puffs, then one small, repeating.
	/// </summary>
	void UpdateWeaponTrail () {
			if (Vector3.Distance(lastTrailPos,transform.position)>trailSpacing){
				PoolableObject trail;
				if (currentParticleN<4) {
					trail=FindFreeTrailFromPool(TrailTypes.TrailLarge);
					currentParticleN++;
				
				} else {
					trail=FindFreeTrailFromPool(TrailTypes.TrailSmall);
					currentParticleN=0;
				}
				// When no puff is free, lastTrailPos is left unchanged, so the next step tries
				// again; currentParticleN has already moved on.
				if (trail==null){
					Debug.Log("no pooled objects left");
					return;
				}
				trail.ActivateObject(transform.position);
				lastTrailPos=transform.position;
			}
	
	}
	
	/// <summary>
	/// Picks the pool whose name is the trail type plus "Pool", for example TrailLarge maps to
	/// "TrailLargePool". It searches controllers.objectPool, not this weapon's own pool, and
	/// returns null when no name matches; otherwise it returns whatever GetFreePoolObject gives.
	/// </summary>
	PoolableObject FindFreeTrailFromPool (TrailTypes trailType) {
		
		for(int i =0; i<controllers.objectPool.pools.Length;i++){
			
			if (controllers.objectPool.pools[i].name == trailType.ToString()+"Pool") {	
				return controllers.objectPool.pools[i].GetFreePoolObject();
			}
		}
		return null;
	}
	
	public bool isBurning;
	
	/// <summary>
	/// Ignites only when this weapon is burning and the zombie slot is not null.
	/// </summary>
	void AttemptSetAflame (int zombieNumber) {
		if(isBurning && controllers.gameController.zombieAIs[zombieNumber]!=null){
			//send flame hit!
			Debug.Log("setting aflame!");
			controllers.gameController.zombieAIs[zombieNumber].SetAFlame();
		}
	}
	
	void AttemptSetBossAflame () {
		if (isBurning){
			controllers.gameController.bossAI.SetAFlame();
		}
	}
	
	/// <summary>
	/// Stops at the first zombie hit, so one call damages at most one zombie and sends the view
	/// back to the catapult. For each zombie the head is tested first, only for Axe, DoubleAxe,
	/// Torch and TNT and only while headLife is above 0. Other types, or a head miss, fall through
	/// to the body test with its own list of types.
	/// </summary>
	protected bool CheckZombieCollisions () {
		for (int i=0;i<controllers.gameController.zombieAIs.Length;i++){
		
			if (controllers.gameController.zombieAIs[i]!=null){
		
				if(controllers.gameController.zombieAIs[i].headCenter && controllers.gameController.zombieAIs[i].headLife>0) {	
			
					float headDistance = Utils.Get2DDistance(transform.position,controllers.gameController.zombieAIs[i].headCenter.position);
				
					if (headDistance<controllers.gameController.weaponRange[weaponType]){
					
						
						if(weaponType ==WeaponTypes.Axe || weaponType == WeaponTypes.DoubleAxe || weaponType == WeaponTypes.Torch || weaponType ==WeaponTypes.TNT) {
							Debug.Log("damaging head with "+weaponType);
							controllers.gameController.zombieAIs[i].DamageHead(weaponType,damage);
							AttemptSetAflame(i);
							controllers.gameView.StartReturningToCatapult();
							return true;
							
						}
				
					}
				}
			
		
				float bodyDistance = Utils.Get2DDistance(transform.position,controllers.gameController.zombieAIs[i].bodyCenter.position);
			
					if (bodyDistance<controllers.gameController.weaponRange[weaponType]){
					
					
						//weapon specific damage
						if(weaponType ==WeaponTypes.Axe || weaponType == WeaponTypes.SawBlade || weaponType == WeaponTypes.Suriken || weaponType ==WeaponTypes.Anvil || weaponType ==WeaponTypes.Rock || weaponType ==WeaponTypes.TNT) {
							AttemptSetAflame(i);
							Debug.Log("damaging body with "+weaponType);
							
							// An anvil still counts as a hit and can set a zombie aflame, but deals no
							// body damage.
							if (weaponType != WeaponTypes.Anvil)
								controllers.gameController.zombieAIs[i].DamageBody(weaponType,damage);
						
							controllers.gameView.StartReturningToCatapult();
						
							return true;
						}
					
				
					}
				}
			}
			
		return false;
		
	}
	
	/// <summary>
	/// Any weapon type counts here. The first zombie whose body is within weaponRange is set aflame
	/// (if the weapon is burning) and turned blue, and the view is not sent back to the catapult.
	/// </summary>
	protected bool CheckZombieCollisionsAccordeon () {
		for (int i=0;i<controllers.gameController.zombieAIs.Length;i++){
			if (controllers.gameController.zombieAIs[i]!=null){
		
				float bodyDistance = Utils.Get2DDistance(transform.position,controllers.gameController.zombieAIs[i].bodyCenter.position);
			
					if (bodyDistance<controllers.gameController.weaponRange[weaponType]){
					
					
						//weapon specific damage
						AttemptSetAflame(i);
						controllers.gameController.zombieAIs[i].MakeZombieBlue();
						Debug.Log("making zombie blue with "+weaponType);
						return true;
					
				
					}
			}
		}
			
		return false;
		
	}
	
	/// <summary>
	/// Unlike the contact test, this never stops early: every zombie within explosion range is
	/// processed, and one zombie can take both head and body damage in the same call. The head test
	/// ignores headLife, and the body list also includes Bomb and Mine.
	/// </summary>
	protected void CheckZombieCollisionsExplosion () {
		for (int i=0;i<controllers.gameController.zombieAIs.Length;i++){
		
			if (controllers.gameController.zombieAIs[i]!=null){
		
				if(controllers.gameController.zombieAIs[i].headCenter) {	
			
					float headDistance = Utils.Get2DDistance(transform.position,controllers.gameController.zombieAIs[i].headCenter.position);
				
					if (headDistance<WeaponsInfo.GetExplosionRange(weaponType)){
					
						
						if(weaponType ==WeaponTypes.Axe || weaponType == WeaponTypes.DoubleAxe || weaponType == WeaponTypes.Torch || weaponType ==WeaponTypes.TNT) {
							AttemptSetAflame(i);
							controllers.gameController.zombieAIs[i].DamageHead(weaponType,damage);
							Debug.Log("damaging head with "+weaponType);
							
						}
				
					}
				}
			
		
				float bodyDistance = Utils.Get2DDistance(transform.position,controllers.gameController.zombieAIs[i].bodyCenter.position);
			
					if (bodyDistance<WeaponsInfo.GetExplosionRange(weaponType)){
					
					
						//weapon specific damage
						if(weaponType ==WeaponTypes.Axe || weaponType == WeaponTypes.SawBlade || weaponType == WeaponTypes.Suriken || weaponType ==WeaponTypes.Anvil || weaponType ==WeaponTypes.Rock || weaponType ==WeaponTypes.TNT || weaponType ==WeaponTypes.Bomb || weaponType ==WeaponTypes.Mine) {
							AttemptSetAflame(i);
							controllers.gameController.zombieAIs[i].DamageBody(weaponType,damage);
							Debug.Log("damaging body with "+weaponType);

						}
					
				
					}
				}
			}
			
		
		
	}
	
	/// <summary>
	/// The boss is hit within three times the weapon's normal range, so a range of 40 reaches 120
	/// units. Head hits need headLife above 0. The boss's DamageHead and DamageBody take no damage
	/// amount, so SetDamage has no effect here.
	/// </summary>
	protected bool CheckZombieBossCollisions () {

			if (controllers.gameController.bossAI!=null && controllers.gameController.bossAI.headCenter && controllers.gameController.bossAI.headLife>0){
					float headDistance = Utils.Get2DDistance(transform.position,controllers.gameController.bossAI.headCenter.position);
				
					if (headDistance<(controllers.gameController.weaponRange[weaponType]*3)){
					
						
						if(weaponType ==WeaponTypes.Axe || weaponType == WeaponTypes.DoubleAxe || weaponType == WeaponTypes.Torch || weaponType ==WeaponTypes.TNT) {
							AttemptSetBossAflame();
							Debug.Log("damaging head with "+weaponType);
							controllers.gameController.bossAI.DamageHead(weaponType);
							controllers.gameView.StartReturningToCatapult();
							return true;
						}
				
					}
			}
			
			if (controllers.gameController.bossAI!=null && controllers.gameController.bossAI.bodyCenter!=null){
				float bodyDistance = Utils.Get2DDistance(transform.position,controllers.gameController.bossAI.bodyCenter.position);
			
					if (bodyDistance<(controllers.gameController.weaponRange[weaponType]*3)){
					
					
						//weapon specific damage
						if(weaponType ==WeaponTypes.Axe || weaponType == WeaponTypes.SawBlade || weaponType == WeaponTypes.Suriken || weaponType ==WeaponTypes.Rock  || weaponType ==WeaponTypes.TNT) {
							AttemptSetBossAflame();
							controllers.gameController.bossAI.DamageBody(weaponType);
							Debug.Log("damaging body with "+weaponType);
						
							controllers.gameView.StartReturningToCatapult();
						
							return true;
						}
						
						if(weaponType ==WeaponTypes.Anvil) {
							AttemptSetBossAflame();
							Debug.Log("damaging body with "+weaponType);
						
							controllers.gameView.StartReturningToCatapult();
						
							return true;
						}
					
				
					}
			}
		return false;
		
	}
	
}
