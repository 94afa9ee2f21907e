/*
 * Drives a boss zombie as a state machine. On each unpaused frame, Update runs the method named
 * after bossBehaviour, and the Commence methods switch the state, the animation and the current
 * target. Damage from weapons, fire and cold lowers separate head and body life counters. Those
 * counters show hit marks, knock the head off and, once body life drops below zero, start a death
 * sequence that reports the level complete. InitFromPlist has to run first, because it fills the
 * life values and creates the health bar that every damage path updates. The pause flag, catapult
 * health, score and squirrel and zombie counts are shared through controllers.gameModel.
 */
using UnityEngine;

/// <summary>
/// Clip names passed to bossAnimation.Play; each has to match a clip on the boss Animation
/// component.
/// </summary>
public class BossAnimationNames{
		public static string idle = "idle";
		public static string walk = "walk";
		public static string eat = "eat";
		public static string death = "death";
	  public static string attack = "attack";
}

public class BossAI : MonoBehaviour {

		/// <summary>
		/// Current state; Update uses its name to pick the per-frame method, and the Commence
		/// methods change it.
		/// </summary>
		public BossBehaviours bossBehaviour;
		public Controllers controllers;
	
		public Animation bossAnimation;
		public Transform eatingArm;
		private Transform heldSquirrel;
		public tk2dSprite headHitSlot1;
		public tk2dSprite headHitSlot2;
		public tk2dSprite bodyHitSlot1Front;
		public tk2dSprite bodyHitSlot2Front;
		public tk2dSprite bodyHitSlot1Back;
		public tk2dSprite bodyHitSlot2Back;
		public Transform headCenter;
		public Transform bodyCenter;

		public Transform head;
	
		/// <summary>
		/// Head hits first show marks and then detach the head at zero. The body dies only below
		/// zero, so a bodyLife of 0 is still alive.
		/// </summary>
		public int headLife;
		public int bodyLife;
		private Rock attackableRock;
		private Anvil attackableAnvil;
		private Accordeon attackableAccordeon;
	
		private float burnTimer;
		private bool burning;
		public tk2dSprite[] zombieParts;
	
		/// <summary>
		/// Counts down only while the level timer has run out and no zombies are on the field;
		/// after that it releases the boss from IdleWait.
		/// </summary>
		private float idleWaitTime = 2;
		private float walkSpeed = 40;
		private float attackDistance = 200;
		private float bossEatTimeMax = 1.5f;
		private float bossEatTime = 1.5f;
		public int headLifeFull = 2;
		private bool hasHead = true;
		public ParticleEmitter flames;
	
		private float burnTimerMax = 3;
		private float originalScale;
	
		private int damage = 1;
		public Transform[] headParts;


		public GameObject circle;
		public int bodyLifeFull;
	
	
		private bool startedWalking;
	
		/// <summary>
		/// Created by CreateHealthBar during Init; it is null until InitFromPlist has run.
		/// </summary>
		private HealthBar heathBar;
		private int totalMaxHealth;
	
		public AudioSource bossMusicSource;
		public float deathTimer;
	
		/// <summary>
		/// Returns early while a burn is active, so each burn costs at most one head point and one
		/// body point. A repeat ignition only takes effect after the 3-second timer ends. Example:
		/// headLife 1 and bodyLife 0 become 0 and -1, so the head drops and the death sequence
		/// starts.
		/// </summary>
		public void SetAFlame(){
				if(burning){
						return;
				}
		
				Debug.Log("Setting aflame!");
		
				burnTimer = burnTimerMax;
				SetBurning(true);
				headLife--;
				bodyLife--;
				if(headLife == 0){
						DetachHead();
				}
				if(bodyLife < 0){
						CommenceDie1();
				}
				UpdateHealthBar();
		
		}

		/// <summary>
		/// Copies per-level values and then calls Init, which refills both lives from them. Calling
		/// it again rescales the boss, because Init multiplies the current scale.
		/// </summary>
		public void InitFromPlist(ZombiePlistInfo zombiePlistInfo){
			
				headLifeFull = zombiePlistInfo.GetHeadLifeFull();
				bodyLifeFull = zombiePlistInfo.GetBodyLifeFull();
				walkSpeed = zombiePlistInfo.GetWalkSpeed();
				damage = zombiePlistInfo.GetDamage();
				Init();	
		}

		private void SetBurning(bool isBurning){
				burning = isBurning;
				flames.emit = isBurning;

		}
	
		/// <summary>
		/// The obstacle checks compare against 1.5 times this value, so an obstacle within 240
		/// units is attacked.
		/// </summary>
		private static int minRockAttackDistance = 160;

		private static string BOSS_MUSIC = "BossMusic";

		private bool slowedDown;
		/// <summary>
		/// The slowedDown guard keeps the quarter-speed slowdown from stacking. Example: a
		/// walkSpeed of 40 becomes 10 once and stays there.
		/// </summary>
		public void MakeZombieBlue(){
				if(slowedDown){
						return;
				}			
		
				for(int i = 0; i < zombieParts.Length; i++){
						zombieParts[i].color = Color.cyan;
				}
				walkSpeed *= 0.25f;
				slowedDown = true;
		}

		/// <summary>
		/// The burn countdown runs before the pause check, so a burn can end while the game is
		/// paused.
		/// </summary>
		private void Update(){
				if(burning){
						burnTimer -= Time.deltaTime;
						if(burnTimer < 0){
								SetBurning(false);
						}
				}
				if(!controllers.gameModel.isGamePaused){

						// Runs the method named like the behaviour, e.g. WalkToCatapult. Renaming a method or enum value breaks this silently.
						StartCoroutine(bossBehaviour.ToString());
				}
		}

		public void SetSoundEnabled(bool isEnabled){
				audio.enabled = isEnabled;
		}


		/// <summary>
		/// Hits are ignored while the boss idles before its walk. Rocks follow the life cases
		/// below, and axes remove the head at once. Shurikens go straight to bodyLife without
		/// calling DamageBody, so they play no hurt sound and show no body mark. Other weapon types
		/// only play a sound and refresh the bar.
		/// </summary>
		public void DamageHead(WeaponTypes weaponType){			

				if(bossBehaviour == BossBehaviours.IdleWait){
						return;
				}
				
				audio.PlayOneShot(SoundsRegistry.GetRandomZombieSound());

				Debug.Log("DamageHead");
				if (weaponType == WeaponTypes.Rock) {
						headLife --;
			
						// With headLifeFull 3, the first rock shows slot 2, the second slot 1,
						// the third drops the head, and further hits go to the body.
						switch (headLife) {
						case 2:
								headHitSlot2.renderer.enabled = true;
								headHitSlot2.SetSpriteIdByName (weaponType.ToString ());
								break;
						case 1:
								headHitSlot1.renderer.enabled = true;
								headHitSlot1.SetSpriteIdByName (weaponType.ToString ());
								break;
						case 0:
								DetachHead ();
								break;
						case -1:
								DamageBody (weaponType);
								break;
						}
				} else if (weaponType == WeaponTypes.Axe || weaponType == WeaponTypes.DoubleAxe) {
						headHitSlot2.renderer.enabled = true;
						headHitSlot2.SetSpriteIdByName (weaponType.ToString ());
						DetachHead ();
						// Head life goes negative by the weapon damage, so later rock hits skip
						// the cases that show marks.
						headLife = -WeaponsInfo.GetDamage(weaponType);
          
				} else if (weaponType == WeaponTypes.Suriken){
						// Two points per shuriken. Dying still needs bodyLife below zero.
						bodyLife -= 2;
						if (bodyLife < 0) {
								CommenceDie1();
						}
				}
				
				UpdateHealthBar();
		}

		/// <summary>
		/// The hasHead guard makes repeat calls from fire, rocks and axes harmless. The head parts
		/// are reparented onto a newly spawned limb object, and a force along +x throws it off.
		/// </summary>
		public void DetachHead(){

				if(!hasHead){
						return;
				}
				// CommenceWalkToCatapult lowers the pitch to 0.3 only while the head is on, so
				// losing the head returns the voice to normal pitch.
				audio.pitch = 1;
				GameObject limb = Instantiate(controllers.gamePrefabs.fallenLimbBase, head.position, Quaternion.identity) as GameObject;
				for(int i = 0; i < headParts.Length; i++){
						headParts[i].parent = limb.transform;
				}
				limb.rigidbody.AddForce(6000,0,0);
				hasHead = false;
		}

		/// <summary>
		/// Subtracts the weapon damage first, so the mark slot depends on the life left after the
		/// hit. The boss's facing, from the sign of localScale.x, picks the front or back slots.
		/// Example: with bodyLife 3, a hit of 1 leaves 2 and shows slot 1, the next leaves 1 and
		/// shows slot 2, the next leaves 0 with no mark, and the next leaves -1 and starts death.
		/// </summary>
		public void DamageBody(WeaponTypes weaponType){
				if(bossBehaviour == BossBehaviours.IdleWait){
						return;
				}
			
				bodyLife -= WeaponsInfo.GetDamage(weaponType);				
				
				audio.PlayOneShot(SoundsRegistry.GetRandomZombieHurtSound());
							
				if (weaponType == WeaponTypes.Rock || weaponType == WeaponTypes.Anvil) {
						if (transform.localScale.x < 0) {
								
								audio.PlayOneShot(SoundsRegistry.GetRandomZombieHurtSound());
								
								switch (bodyLife) {
								case 2:
										bodyHitSlot1Front.renderer.enabled = true;
										bodyHitSlot1Front.SetSpriteIdByName (weaponType.ToString ());
										break;
								case 1:
										bodyHitSlot2Front.renderer.enabled = true;
										bodyHitSlot2Front.SetSpriteIdByName (weaponType.ToString ());
										break;
								}
						}
				}
		
				if (weaponType == WeaponTypes.Rock || weaponType == WeaponTypes.Anvil) {
						if (transform.localScale.x > 0) {								
								audio.PlayOneShot(SoundsRegistry.GetRandomZombieHurtSound());
								
								switch (bodyLife) {
								case 2:
										bodyHitSlot1Back.renderer.enabled = true;
										bodyHitSlot1Back.SetSpriteIdByName (weaponType.ToString ());
										break;
								case 1:
										bodyHitSlot2Back.renderer.enabled = true;
										bodyHitSlot2Back.SetSpriteIdByName (weaponType.ToString ());
										break;
								}
						}
				}

				if (weaponType == WeaponTypes.Suriken) {
						// A shuriken loses its listed weapon damage above and then two more points
						// here.
						bodyLife -= 2;
				}
				
				if (bodyLife < 0) {
						CommenceDie1();
				}
				UpdateHealthBar();
		}
	
		/// <summary>
		/// Sets all six hit-mark sprites to one fixed scale of 384. It runs on every walk start, so
		/// marks look the same whatever bossScaleFactor did to the body.
		/// </summary>
		private void AttemptSetCorrectScale(){
				float factor = 0.5f;
		
		
				Vector3 hitMarkScale = new Vector3(384,384,384);
		
				headHitSlot1.scale = hitMarkScale;
				headHitSlot2.scale = hitMarkScale;
				bodyHitSlot1Front.scale = hitMarkScale;
				bodyHitSlot2Front.scale = hitMarkScale;
				bodyHitSlot1Back.scale = hitMarkScale;
				bodyHitSlot2Back.scale = hitMarkScale;
		}
		
		/// <summary>
		/// Hides all hit marks and refills both lives. It multiplies the scale by bossScaleFactor.
		/// On a device that GetDeviceNew flags, it drops the circle object and moves the whole
		/// hierarchy to layer 23. Its last step creates the health bar.
		/// </summary>
		private void Init(){
					
				headHitSlot1.renderer.enabled = false;
				headHitSlot2.renderer.enabled = false;
				bodyHitSlot1Front.renderer.enabled = false;
				bodyHitSlot2Front.renderer.enabled = false;
				bodyHitSlot1Back.renderer.enabled = false;
				bodyHitSlot2Back.renderer.enabled = false;
				bodyLife = bodyLifeFull;
				headLife = headLifeFull;
					
				// Denominator of the health bar fraction. If it were zero, UpdateHealthBar would
				// divide by zero.
				totalMaxHealth = headLifeFull + bodyLifeFull;
				transform.localScale *= controllers.gameController.bossScaleFactor;

				bossMusicSource = controllers.gameController.musicAudioSource;			
		
				if(DeviceTypes.GetDeviceNew()){
						Destroy(circle);
						SetLayerRecursivelyX.SetLayerRecursively(gameObject, 23);	
				}
		
				CreateHealthBar();
		}
	
		private void CreateHealthBar(){
				GameObject healthBarObj = Instantiate(controllers.gamePrefabs.healthBar) as GameObject;
				heathBar = healthBarObj.GetComponent<HealthBar>();			
				heathBar.transform.parent = this.transform;
				heathBar.transform.localPosition = new Vector3(0,+6,0);
		
		}
	
		private void UpdateHealthBar(){

				// Both lives share one bar. Example: with headLifeFull 2 and bodyLifeFull 4,
				// headLife 0 and bodyLife 3 give 3/6 = 0.5.
				float barSize = ((float)bodyLife + (float)headLife)/(float)totalMaxHealth;
				
				Debug.Log("scale="+barSize);
				heathBar.SetSize(barSize);
		}

		public void PlayBossMusic(){
				bossMusicSource.clip = SoundsRegistry.GetSound(BOSS_MUSIC);
				bossMusicSource.Play();
		}
	
		/// <summary>
		/// Starts the boss music unless the music source already holds the boss clip, so walking
		/// again after eating or attacking does not restart the track. Setting startedWalking lets
		/// EatSquirrel resume walking instead of idling.
		/// </summary>
		public void CommenceWalkToCatapult(){
		
				if(bossMusicSource.clip != null){
						if(bossMusicSource.clip.name != BOSS_MUSIC){
								PlayBossMusic();
						}
				}else{
						PlayBossMusic();
				}
		
		  startedWalking = true;
				if(headLife > 0){
						audio.pitch = 0.3f;
				}else{
						audio.pitch = 1f;
				}
				audio.PlayOneShot(SoundsRegistry.GetRandomZombieSound());
				
				
				bossAnimation.Play(BossAnimationNames.walk);
				bossBehaviour = BossBehaviours.WalkToCatapult;
				AttemptSetCorrectScale();
		}
	
	
		private void CommenceIdleWait(){
				bossAnimation.Play(BossAnimationNames.idle);
				bossBehaviour = BossBehaviours.IdleWait;
		}
	
		private void CommenceAttackCatapult(){
				bossAnimation.Play(BossAnimationNames.attack);
				bossBehaviour = BossBehaviours.AttackCatapult;
		
		}
	
		/// <summary>
		/// Replays the idle clip every frame and leaves for the walk only when idleWaitTime goes
		/// below zero.
		/// </summary>
		private void IdleWait(){
				bossAnimation.Play(BossAnimationNames.idle);
				if(!controllers.gameController.IsTimeLeft() && controllers.gameModel.zombiesOnField == 0){
						idleWaitTime -= Time.deltaTime;
				}
				if(idleWaitTime < 0){
						CommenceWalkToCatapult();
				}		
		}
	
		/// <summary>
		/// Takes the squirrel off the zombies' carried count. It parents the squirrel to the eating
		/// arm, so the squirrel follows the eat animation, and restarts the 1.5-second eat timer.
		/// </summary>
		public void CommenceEatSquirrel(Transform squirrel){			
				audio.pitch = 1;
				audio.PlayOneShot(SoundsRegistry.GetSound("monster_eating_squirrel"));
				bossEatTime = bossEatTimeMax;
				bossBehaviour = BossBehaviours.EatSquirrel;
				controllers.gameModel.squirrelsCarriedByZombies--;
				heldSquirrel = squirrel;
				bossAnimation.Play(BossAnimationNames.eat);
				squirrel.transform.parent = eatingArm.transform;
				squirrel.transform.position = eatingArm.position;
				squirrel.Translate(new Vector3(0,-40,0)); //tk2d fix
		
		}
	
		/// <summary>
		/// The squirrel is destroyed once under 0.8 seconds are left, which is 0.7 seconds into
		/// eating. At zero, the walk check runs last, so a boss that has already walked returns to
		/// the catapult even when the idle branch fired in the same frame.
		/// </summary>
		private void EatSquirrel(){			
            
				bossEatTime -= Time.deltaTime;
				if(bossEatTime<0.8f && heldSquirrel != null){ //time for squirrel to show on the head before actual death
						Destroy(heldSquirrel.gameObject);
				}else if(bossEatTime<0 && idleWaitTime>0){
						CommenceIdleWait();
				}
				if(bossEatTime<0 && startedWalking){
						CommenceWalkToCatapult();
				}
		}
	
		/// <summary>
		/// Each obstacle check can switch the state, but the step below still moves the boss that
		/// frame. The attack starts within 200 units of the catapult.
		/// </summary>
		private void WalkToCatapult(){
				CheckRocksDistance();
				CheckAnvilsDistance();
				CheckAccordeonsDistance();
						
				bossAnimation.Play(BossAnimationNames.walk);

				transform.Translate(new Vector3(-walkSpeed*Time.deltaTime ,0,0));	
				if(Vector3.Distance(controllers.gameView.catapultPosition.position, transform.position) < attackDistance){
						CommenceAttackCatapult();
				}
		}
	
		/// <summary>
		/// The loop does not stop at the first match, so the last rock in range within activeRocks
		/// becomes the target. The anvil and accordion checks work the same way.
		/// </summary>
		private void CheckRocksDistance(){
				for(int i = 0; i < controllers.gameController.activeRocks.Length; i++){
						Rock rock = controllers.gameController.activeRocks[i];
						if(rock != null){
                if(Utils.Get2DDistance(transform.position , rock.gameObject.transform.position ) < minRockAttackDistance*1.5f){
										
										CommenceAttackRock(rock);
								}
						}
				}        
		}
	
			private void CheckAnvilsDistance(){
				for(int i = 0; i < controllers.gameController.activeAnvils.Length; i++){
						Anvil anvil = controllers.gameController.activeAnvils[i];
						if(anvil != null){
                if(Utils.Get2DDistance(transform.position , anvil.gameObject.transform.position ) < minRockAttackDistance*1.5f){
										
										CommenceAttackAnvil(anvil);
								}
						}
				}        
		}

			private void CheckAccordeonsDistance(){
				for(int i = 0; i < controllers.gameController.activeAccordeons.Length; i++){
						Accordeon accordeon = controllers.gameController.activeAccordeons[i];
						if(accordeon != null){
                if(Utils.Get2DDistance(transform.position , accordeon.gameObject.transform.position ) < minRockAttackDistance*1.5f){
										
										CommenceAttackAccordeon(accordeon);
								}
						}
				}        
		}


	
		/// <summary>
		/// The catapult loses one health point per second of attack. Below zero it is destroyed.
		/// </summary>
		private void AttackCatapult(){
				bossAnimation.Play(BossAnimationNames.attack);
				controllers.gameModel.catapultHealth -= Time.deltaTime;
				if(controllers.gameModel.catapultHealth < 0){
						CommenceDestroyedCatapult();
				}
		
		}
	
		private void CommenceDestroyedCatapult(){
				bossAnimation.Play(BossAnimationNames.idle);
				bossBehaviour = BossBehaviours.DestroyedCatapult;
				controllers.catapultController.DestroyCatapult();
		}
	
		/// <summary>
		/// End state: the boss does nothing more each frame.
		/// </summary>
		private void DestroyedCatapult(){
		
		}
		
		/// <summary>
		/// Any accordion contact slows the boss, and a burning accordion also sets it alight.
		/// </summary>
		public void CommenceAttackAccordeon(Accordeon accordeon){		
				if(accordeon.isBurning){
						SetAFlame();
				}
				Debug.Log("commencing accordeon attack!");
				MakeZombieBlue();
				bossBehaviour = BossBehaviours.AttackAccordeon;
				attackableAccordeon = accordeon;
		}
	
		/// <summary>
		/// Runs each frame while attacking. Health is checked before the hit, so the boss resumes
		/// walking one frame after the rock's health drops below zero, and it still strikes in that
		/// frame. A burning rock re-ignites the boss each time a burn ends.
		/// </summary>
		public void AttackRock(){				
				if(attackableRock.isBurning){
						SetAFlame();
				}
		
				bossAnimation.Play(BossAnimationNames.attack);
				if(attackableRock.GetHealth() < 0){
						CommenceWalkToCatapult();
				}
				attackableRock.DamageRock(damage);
		}
	
		public void AttackAnvil(){
	        
				bossAnimation.Play(BossAnimationNames.attack);
				if(attackableAnvil.GetHealth() < 0){
						CommenceWalkToCatapult();
				}
				attackableAnvil.DamageAnvil(damage);
		}
	
		public void AttackAccordeon(){
				bossAnimation.Play(BossAnimationNames.attack);
				if(attackableAccordeon.GetHealth() < 0){
						CommenceWalkToCatapult();
				}
				attackableAccordeon.DamageAccordeon(damage);
		}
	
		public void CommenceAttackRock(Rock rock){		
				
				if(rock.isBurning){//rock thorw some sparks
						SetAFlame();
				}
		
				bossBehaviour = BossBehaviours.AttackRock;
				attackableRock = rock;
		}
		
		/// <summary>
		/// Unlike rocks and accordions, anvils never ignite or slow the boss.
		/// </summary>
		public void CommenceAttackAnvil(Anvil anvil){
						bossBehaviour = BossBehaviours.AttackAnvil;
						attackableAnvil = anvil;
		}
	
		/// <summary>
		/// Score rises and the death animation plays only once, on the first call.
		/// </summary>
		public void CommenceDie1(){
				// Damage methods do not check for the Die1 state, so later hits call this again
				// and only reset the state and empty the bar.
				bossBehaviour = BossBehaviours.Die1;
		  if(!playedDeathAnim){
		     bossAnimation[BossAnimationNames.death].wrapMode = WrapMode.Once;
						bossAnimation.Play(BossAnimationNames.death);
		    playedDeathAnim = true;
						controllers.gameModel.score ++;
		  }
				heathBar.SetNoHealth();
		}


		private bool playedDeathAnim;
	  
		/// <summary>
		/// deathTimer advances only on unpaused frames, so the death animation gets two seconds of
		/// play time before removal.
		/// </summary>
		public void Die1(){
				deathTimer += Time.deltaTime;
				if(deathTimer > 2){
						FinalizeDie1();
				}
		}
	
		/// <summary>
		/// Reports the level complete and then removes the boss object.
		/// </summary>
		public void FinalizeDie1(){
				controllers.gameController.TrySetLevelComplete(true);
				Destroy(gameObject);
		}
}
