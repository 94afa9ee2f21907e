/*
 * Runs one enemy as a state machine: Update starts the method named by behaviour each unpaused
 * frame, and each Commence method switches behaviour and sets up sound and animation.
 * InitFromPlist loads stats and calls Init, which randomizes speed, sets life and starts Spawn.
 * Once grown, the zombie walks left checking squirrels, rocks, anvils, accordeons and the
 * catapult, and enters the matching carry or attack state. DamageHead, DamageBody and SetAFlame
 * lower the two life values, which UpdateHealthBar shows as a fraction. CommenceDie scores the
 * kill and returns any carried squirrel; Die destroys the object after the death animation stops.
 */
using UnityEngine;

public class ZombieAI : MonoBehaviour {

	public float walkSpeed = 40f;
	public ZombieTypes zombieType;
	public ZombieBehaviours behaviour;
	public Controllers controllers;
	/// <summary>
	/// Distances that trigger state changes: attackDistance is measured in 3D to the catapult,
	/// while the squirrel and boss ones compare x only.
	/// </summary>
	private float attackDistance = 200f;
	private int minSquirrelDistance = 50;
	private int minBossDistance = 260;
	public int zombieAINumber;
	public Animation zombieAnimation;
	
	public Transform carryingArm;
	private bool hasSquirrel;
	private Transform carriedSquirrel;
	private int carriedSquirrelNumber;
	private int squirrelID;

	public tk2dSprite headHitSlot1;
	public tk2dSprite headHitSlot2;
	public tk2dSprite bodyHitSlot1Front;
	public tk2dSprite bodyHitSlot2Front;
	public tk2dSprite bodyHitSlot1Back;
	public tk2dSprite bodyHitSlot2Back;
	public Transform headCenter;
	public Transform bodyCenter;
	public Transform head;
	private Rock attackableRock;
	private Anvil attackableAnvil;
	private Accordeon attackableAccordeon;

	/// <summary>
	/// burnTimer counts down from burnTimerMax in Update while burning; when it drops below zero
	/// the flames stop.
	/// </summary>
	private float burnTimer;
	private float burnTimerMax = 3f;
	private bool burning;

	public tk2dSprite[] zombieParts;

	public ParticleEmitter flames;

	public int headLifeFull = 2;
	public int bodyLifeFull = 2;
	public int headLife = 2;
	public int bodyLife = 2;

	private bool hasHead = true;

	private float originalScale;

	public Transform[] headParts;

	private int damage = 1;

	public bool isLarge;
	public GameObject redCircle;

	private HealthBar heathBar;
	private int totalMaxHealth;

	/// <summary>
	/// Set by SetAFlame so one burn deals its damage once; Update clears it when the burn ends, so
	/// a later burn can hurt again.
	/// </summary>
	private bool burntDamageGiven;
	private int fullGrownScale = 40;

	/// <summary>
	/// Takes one point from head and body each. Example: 2 and 2 become 1 and 1, and the bar shows
	/// 2 of 4, or 0.5. It does not call CommenceDie, so burning alone does not start the death.
	/// </summary>
	public void SetAFlame()
	{
		if(!burntDamageGiven)
		{
			burnTimer = burnTimerMax;
			SetBurning(true);
			headLife --;
			bodyLife --;
			burntDamageGiven = true;
			UpdateHealthBar();
		}
	}

	private bool slowedDown;

	public tk2dAnimatedSprite zombieAnimatedSprite;

	/// <summary>
	/// Init runs last because it overwrites headLife and bodyLife from the full values and
	/// randomizes the loaded walkSpeed.
	/// </summary>
	public void InitFromPlist(ZombiePlistInfo zombiePlistInfo)
	{
		headLifeFull = zombiePlistInfo.GetHeadLifeFull();
		bodyLifeFull = zombiePlistInfo.GetBodyLifeFull();
		walkSpeed = zombiePlistInfo.GetWalkSpeed();
		damage = zombiePlistInfo.GetDamage();
		Init();
	}

	void SetBurning(bool isBurning)
	{
		burning = isBurning;
		flames.emit = isBurning;
	}
	
	public bool isBoss()
	{
		return isLarge;
	}
	
	/// <summary>
	/// Applies once, guarded by slowedDown: parts turn cyan, and walking and every animation state
	/// slow to 30 percent, so a walkSpeed of 40 becomes 12.
	/// </summary>
	public void MakeZombieBlue()
	{
		if(slowedDown)
		{
			return;
		}
		for(int i = 0; i < zombieParts.Length; i++)
		{
			zombieParts[i].color = Color.cyan;
		}
		walkSpeed *= 0.3f;
		foreach(AnimationState animState in zombieAnimation)
		{
			animState.speed *= 0.3f;
			
		}
		slowedDown = true;
	}

	public void SetSoundEnabled(bool isEnabled)
	{
		audio.enabled = isEnabled;
	}

	/// <summary>
	/// headHits counts every call, whatever the weapon. Rock and Axe subtract damageAmount; the
	/// first time headLife reaches zero or below, the head is detached, and once it is already off,
	/// the same damage goes to the body instead.
	/// </summary>
	public void DamageHead(WeaponTypes weaponType, int damageAmount)
	{
		Debug.Log("DamageHead");

		headHits ++;
		if(weaponType == WeaponTypes.Rock || weaponType == WeaponTypes.Axe)
		{
			audio.loop = false;
			audio.PlayOneShot(SoundsRegistry.GetRandomZombieHurtSound());
			Debug.Log("headlife before damage = " + headLife);
			headLife -= damageAmount;
			Debug.Log("headlife after damage = " + headLife);
			Debug.Log("damage amount for " + weaponType + " = " + damageAmount);
			
			if(headLife <= 0)
			{
				if(hasHead)
				{
					DetachHead();
				}
				else
				{
					DamageBody(weaponType, damageAmount);
				}
			}
			// The running hit count picks the mark: a count of 1 uses slot 1, a count of 2 uses
			// slot 2, and later hits add no mark.
			switch(headHits)
			{
			case(2):
				headHitSlot2.renderer.enabled = true;
				headHitSlot2.SetSpriteIdByName(weaponType.ToString());
				break;
			case(1):
				headHitSlot1.renderer.enabled = true;
				headHitSlot1.SetSpriteIdByName(weaponType.ToString());
				break;
			}
		}
		else if(weaponType == WeaponTypes.Suriken || weaponType == WeaponTypes.SawBlade)
		{
			// Shuriken and saw blade take the head off at once; headLife is set to minus the
			// weapon's damage, which UpdateHealthBar then raises to zero.
			audio.loop = false;
			audio.PlayOneShot(SoundsRegistry.GetSound("weapon_collision_shuriken"));
			headHitSlot2.SetSpriteIdByName(weaponType.ToString());
			DetachHead();
			headLife = -WeaponsInfo.GetDamage(weaponType);
		}
		else if(weaponType == WeaponTypes.Torch || weaponType == WeaponTypes.TNT)
		{
			// Torch and TNT empty headLife the same way but leave the head attached.
			headLife = -WeaponsInfo.GetDamage(weaponType);
		}
		UpdateHealthBar();
	}
	
	/// <summary>
	/// Guarded by hasHead so only one fallen head is made: the head parts are moved under a new
	/// limb object at the head's position and pushed along positive x.
	/// </summary>
	public void DetachHead()
	{
		if(!hasHead)
		{
			return;
		}
		GameObject fallenHead = Instantiate(controllers.gamePrefabs.fallenLimbBase, head.position, Quaternion.identity) as GameObject;
		for (int i = 0; i < headParts.Length; i ++)
		{
			headParts[i].parent = fallenHead.transform;
		}
		fallenHead.rigidbody.AddForce(6000, 0, 0);
		hasHead = false;
	}

	private int headHits;
	private int bodyHits;
	private bool hasCoin;

	/// <summary>
	/// Life drops before the hit marks are chosen. For Rock and Axe, the sign of the x scale picks
	/// the marks: negative uses the front slots and plays a hurt sound, positive uses the back
	/// slots silently. The first body hit uses slot 2 and the second uses slot 1.
	/// </summary>
	public void DamageBody(WeaponTypes weaponType, int damageAmount)
	{
		bodyLife -= damageAmount;
		bodyHits ++;
		Debug.Log("Body damage = " + damageAmount);
		if(weaponType == WeaponTypes.Rock || weaponType == WeaponTypes.Axe)
		{
			if(transform.localScale.x < 0)
			{
				audio.loop = false;
				audio.PlayOneShot(SoundsRegistry.GetRandomZombieHurtSound());

				switch(bodyHits)
				{
				case(2):
					bodyHitSlot1Front.renderer.enabled = true;
					bodyHitSlot1Front.SetSpriteIdByName(weaponType.ToString());
					break;
				case(1):
					bodyHitSlot2Front.renderer.enabled = true;
					bodyHitSlot2Front.SetSpriteIdByName(weaponType.ToString());
					break;
				}
			}
		}
		if(weaponType == WeaponTypes.Rock || weaponType == WeaponTypes.Axe)
		{
			if(transform.localScale.x > 0)
			{
				switch(bodyHits)
				{
				case(2):
					bodyHitSlot1Back.renderer.enabled = true;
					bodyHitSlot1Back.SetSpriteIdByName(weaponType.ToString());
					break;
				case(1):
					bodyHitSlot2Back.renderer.enabled = true;
					bodyHitSlot2Back.SetSpriteIdByName(weaponType.ToString());
					break;
				}
			}
		}
		// Death needs bodyLife below zero, so reaching exactly zero leaves the zombie alive; a
		// dying zombie does not die again.
		if(bodyLife < 0 && behaviour != ZombieBehaviours.Die)
		{
			CommenceDie();
		}
		UpdateHealthBar();

	}

	/// <summary>
	/// Sets every hit-mark sprite to a fixed scale of 384; called each time walking starts.
	/// </summary>
	void AttemptSetCorrectScale()
	{
		Vector3 zoombieScale = new Vector3(384, 384, 384);
		headHitSlot1.scale = zoombieScale;
		headHitSlot2.scale = zoombieScale;
		bodyHitSlot1Front.scale = zoombieScale;
		bodyHitSlot2Front.scale = zoombieScale;
		bodyHitSlot1Back.scale = zoombieScale;
		bodyHitSlot2Back.scale = zoombieScale;
	}

	private void Init()
	{
		flames.transform.localPosition = flames.transform.localPosition.SetZ(-1);
		
		// Random.value lies between 0 and 1, so the variation lies between -0.4 and 0.4; a
		// walkSpeed of 40 ends up between 24 and 56.
		float speedVariation = (Random.value - 0.5f) * 0.8f;
		walkSpeed = walkSpeed + walkSpeed * speedVariation;
		
		headHitSlot1.renderer.enabled = false;
		headHitSlot2.renderer.enabled = false;
		bodyHitSlot1Front.renderer.enabled = false;
		bodyHitSlot2Front.renderer.enabled = false;
		bodyHitSlot1Back.renderer.enabled = false;
		bodyHitSlot2Back.renderer.enabled = false;
		
		// Bosses are scaled up and grow to 56 instead of 40, and their body life is cut to 80
		// percent and truncated, so 2 becomes 1. totalMaxHealth is taken after this.
		if(isLarge)
		{
			transform.localScale *= controllers.gameController.bossScaleFactor;
			fullGrownScale = (int)(fullGrownScale * 1.4f);
			bodyLifeFull = (int)(bodyLifeFull * 0.8f);
		}
		bodyLife = bodyLifeFull;
		headLife = headLifeFull;
		totalMaxHealth = headLifeFull + bodyLifeFull;
		
		CommenceSpawn();
		
		if(DeviceTypes.GetDeviceNew())
		{
			Destroy(redCircle);
			SetLayerRecursivelyX.SetLayerRecursively(gameObject, 23);
		}

		CreateHealthBar();
		heathBar.SetForNonBoss();
	}

	void CreateHealthBar()
	{
		GameObject healthBarGO = Instantiate(controllers.gamePrefabs.healthBar) as GameObject;
		heathBar = healthBarGO.GetComponent<HealthBar>();
		heathBar.transform.parent = transform;
		heathBar.transform.localPosition = new Vector3(0, 6, 0);
	}

	/// <summary>
	/// Clamps both life values at zero before dividing, so overkill does not give a negative size.
	/// Example: head 0, body 1 and totalMaxHealth 4 give a size of 0.25.
	/// </summary>
	void UpdateHealthBar()
	{
		Debug.Log("bodyLife=" + bodyLife);
		Debug.Log("headLife=" + headLife);
		Debug.Log("totalMaxHealth=" + totalMaxHealth);
		if(headLife < 0)
		{
			headLife = 0;
		}
		if(bodyLife < 0)
		{
			bodyLife = 0;
		}
		float scale = ((float)bodyLife + (float)headLife) / totalMaxHealth;
		Debug.Log("scale=" + scale);
		heathBar.SetSize(scale);
	}

	void Update ()
	{
		// The burn countdown runs even while the game is paused.
		if(burning)
		{
			burnTimer -= Time.deltaTime;
			if(burnTimer < 0)
			{
				SetBurning(false);
				burntDamageGiven = false;
			}
		}

		if(!controllers.gameModel.isGamePaused)
		{
			// Update starts a coroutine named after the current behaviour every unpaused frame, so
			// each ZombieBehaviours value must match a method name here (Spawn,
			// WalkToCatapult, AttackRock, Die and so on).
			StartCoroutine(behaviour.ToString());
		}

	}

	public void CommenceSpawn()
	{
		// The zombie starts at scale 30 with x flipped negative; Spawn then grows it each frame
		// until its y scale reaches fullGrownScale.
		originalScale = transform.localScale.x;

		float initScale = 30;
		transform.localScale = new Vector3(initScale, initScale, initScale);
		transform.localScale = transform.localScale.SetX(transform.localScale.x * -1);
		behaviour = ZombieBehaviours.Spawn;
	}

	public void Spawn()
	{
		// The walk clip is started but frozen at speed 0 and the sprite is paused, so the zombie
		// holds a pose while it grows.
		zombieAnimation.Play(ZombieAnimationNames.walk);
		zombieAnimatedSprite.Play(ZombieAnimationNames.walk);
		zombieAnimatedSprite.Pause();
		zombieAnimation[ZombieAnimationNames.walk].speed = 0f;
		// Growth is proportional to the current scale, so from 30 it reaches 40 after about 0.29
		// seconds (ln(40/30)), and a boss reaches 56 after about 0.62 seconds.
		if(transform.localScale.y < fullGrownScale)
		{
			transform.localScale += transform.localScale * Time.deltaTime;
		}
		else
		{
			CommenceWalkToCatapult();
		}
	}

	public bool setWalkAnimSpeed;
	public float setAnimStart;
	public bool setDeathAnimSpeed;
	public float newWalkAnimSpeed = 1;
	public float newDeathAnimSpeed = 1;

	public bool resyncWalkAnim;

	/// <summary>
	/// Restarts the 3D walk animation from its beginning, but only while walking; the sprite, clip,
	/// frame and number arguments are not used.
	/// </summary>
	public void ResetFbxAnimation (tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum)
	{
		Debug.Log("resetting fbx anim!");
		if(behaviour == ZombieBehaviours.WalkToCatapult)
		{
			Debug.Log("resetting anim = " + Time.timeSinceLevelLoad);
			zombieAnimation.Stop();
			zombieAnimation.Rewind();
			zombieAnimation.Play();
		}
	}
	
	public void CommenceWalkToCatapult()
	{
		// With setWalkAnimSpeed, the inspector's speed and start time are used; otherwise the
		// speed goes back to 1, undoing the speed 0 set in Spawn.
		if(setWalkAnimSpeed)
		{
			zombieAnimation[ZombieAnimationNames.walk].speed = newWalkAnimSpeed;
			zombieAnimation[ZombieAnimationNames.walk].time = setAnimStart;
		}
		else
		{
			zombieAnimation[ZombieAnimationNames.walk].speed = 1;
		}
		zombieAnimatedSprite.Play(ZombieAnimationNames.walk);
		zombieAnimatedSprite.paused = false;
		audio.loop = true;
		audio.clip = SoundsRegistry.GetSound("monster_footsteps");
		audio.Play();
		transform.localScale = transform.localScale.SetZ(10);
		behaviour = ZombieBehaviours.WalkToCatapult;
		AttemptSetCorrectScale();
	}

	/// <summary>
	/// One threshold shared by the rock, anvil and accordeon checks.
	/// </summary>
	static int minRockAttackDistance = 160;

	/// <summary>
	/// A rock counts only if it is within 160 in 2D and to the left of the zombie. The loop does
	/// not stop at a match, so the last rock in range becomes the target.
	/// </summary>
	void CheckRocksDistance()
	{
		for(int i = 0; i < controllers.gameController.activeRocks.Length; i ++)
		{
			Rock currentRock = controllers.gameController.activeRocks[i];
			if(currentRock != null)
			{
				if(Utils.Get2DDistance(transform.position, currentRock.gameObject.transform.position) < minRockAttackDistance)
				{
					if(transform.position.x > currentRock.gameObject.transform.position.x)
					{
						CommenceAttackRock(currentRock);
					}
				}
			}
		}
	}

	void CheckAnvilsDistance()
	{
		for(int i = 0; i < controllers.gameController.activeAnvils.Length; i ++)
		{
			Anvil currentAnvil = controllers.gameController.activeAnvils[i];
			if(currentAnvil != null)
			{
				if(Utils.Get2DDistance(transform.position, currentAnvil.gameObject.transform.position) < minRockAttackDistance)
				{
					if(transform.position.x > currentAnvil.gameObject.transform.position.x)
					{
						CommenceAttackAnvil(currentAnvil);
					}
				}
			}
		}
	}

	void CheckAccordeonsDistance()
	{
		for(int i = 0; i < controllers.gameController.activeAccordeons.Length; i ++)
		{
			Accordeon currentAccordeon = controllers.gameController.activeAccordeons[i];
			if(currentAccordeon != null)
			{
				if(Utils.Get2DDistance(transform.position, currentAccordeon.gameObject.transform.position) < minRockAttackDistance)
				{
					if(transform.position.x > currentAccordeon.gameObject.transform.position.x)
					{
						CommenceAttackAccordeon(currentAccordeon);
					}
				}
			}
		}
	}

	/// <summary>
	/// Restarts the walk clip when it has stopped; with resyncWalkAnim, the sprite is restarted
	/// too.
	/// </summary>
	void ResyncWalkAnimations()
	{
		if(resyncWalkAnim)
		{
			if(!zombieAnimation.isPlaying)
			{
				Debug.Log("resetting!");
				zombieAnimatedSprite.Play(ZombieAnimationNames.walk);
				zombieAnimation.Play(ZombieAnimationNames.walk);
			}
		}
		else
		{
			if(!zombieAnimation.isPlaying)
			{
				zombieAnimation.Play( ZombieAnimationNames.walk);
			}
		}
	}

	public void WalkToCatapult()
	{
		if(!isLarge)
		{
			CheckSquirrelsDistance();
		}
		// The checks run in this order and each can overwrite behaviour, so with several targets
		// in reach the later check wins, and the catapult check comes last of all.
		CheckRocksDistance();
		CheckAnvilsDistance();
		CheckAccordeonsDistance();
		// Translate works in local space, moving along negative local x by walkSpeed per second.
		transform.Translate(new Vector3(-walkSpeed * Time.deltaTime, 0,0));
		ResyncWalkAnimations();
		if(Vector3.Distance(controllers.gameView.catapultPosition.position, transform.position) < attackDistance)
		{
			CommenceAttackCatapult();
		}
	}

	public void CommenceCarrySquirrel(int squirrelNumber)
	{
		// Moves one squirrel from the remaining count to the carried count and turns the zombie
		// around by flipping its x scale.
		controllers.gameModel.squirrelsRemaining --;

		controllers.gameModel.squirrelsCarriedByZombies ++;
		transform.localScale = transform.localScale.SetX(-transform.localScale.x);
		behaviour = ZombieBehaviours.CarrySquirrel;
		squirrelID = squirrelNumber;
		hasSquirrel = true;
		zombieAnimatedSprite.Play(ZombieAnimationNames.walk);
	}

	private bool wasPlayingAnimatedSprite;
	private string rememberedAnimation;
	private float rememberedWalkAnimationSpeed, rememberedEatAnimationSpeed, rememberedDeathAnimationSpeed, rememberedCurrentAnimSpeed;

	/// <summary>
	/// Disabling saves the speeds of walk, eat, death and the current clip before zeroing them;
	/// enabling writes the saved values back, so a disable call has to come first.
	/// </summary>
	public void SetAnimationsEnabled(bool isEnabled)
	{
		if(!isEnabled)
		{
			if(zombieAnimatedSprite != null)
			{
				if(!zombieAnimatedSprite.paused)
				{
					zombieAnimatedSprite.Pause();
					wasPlayingAnimatedSprite = true;
				}
			}
			rememberedAnimation = zombieAnimation.clip.name;
			rememberedWalkAnimationSpeed = zombieAnimation[ZombieAnimationNames.walk].speed;
			rememberedEatAnimationSpeed = zombieAnimation[ZombieAnimationNames.eat].speed;
			rememberedDeathAnimationSpeed = zombieAnimation[ZombieAnimationNames.death].speed;
			rememberedCurrentAnimSpeed = zombieAnimation[rememberedAnimation].speed;
			zombieAnimation[ZombieAnimationNames.walk].speed = 0;
			zombieAnimation[ZombieAnimationNames.eat].speed = 0;
			zombieAnimation[ZombieAnimationNames.death].speed = 0;
			zombieAnimation[rememberedAnimation].speed = 0;
			Debug.Log("stopped animation " + rememberedAnimation);
		}
		else
		{
			if(wasPlayingAnimatedSprite)
			{
				zombieAnimatedSprite.paused = false;
			}

			zombieAnimation.clip.name = rememberedAnimation;
			zombieAnimation[ZombieAnimationNames.walk].speed = rememberedWalkAnimationSpeed;
			zombieAnimation[ZombieAnimationNames.eat].speed = rememberedEatAnimationSpeed;
			zombieAnimation[ZombieAnimationNames.death].speed = rememberedDeathAnimationSpeed;
			zombieAnimation[rememberedAnimation].speed = rememberedCurrentAnimSpeed;
		}
	}

	public void CommenceAttackRock(Rock rock)
	{
		audio.loop = false;
		audio.PlayOneShot(SoundsRegistry.GetSound("monster_eating_stone"));
		// Touching a burning rock sets the zombie alight.
		if(rock.isBurning)
		{
			SetAFlame();
		}
		behaviour = ZombieBehaviours.AttackRock;
		attackableRock = rock;
		zombieAnimatedSprite.Play(ZombieAnimationNames.eat);
	}

	public void CommenceAttackAnvil(Anvil anvil)
	{
		audio.loop = false;
		audio.PlayOneShot(SoundsRegistry.GetSound("monster_eating_stone"));
		behaviour = ZombieBehaviours.AttackAnvil;
		attackableAnvil = anvil;
		zombieAnimatedSprite.Play(ZombieAnimationNames.eat);
	}

	public void CommenceAttackAccordeon(Accordeon accordeon)
	{
		audio.loop = false;
		audio.PlayOneShot(SoundsRegistry.GetSound("monster_eating_stone"));
		if(accordeon.isBurning)
		{
			SetAFlame();
		}
		Debug.Log("commencing accordeon attack!");
		MakeZombieBlue();
		behaviour = ZombieBehaviours.AttackAccordeon;
		attackableAccordeon = accordeon;
		zombieAnimatedSprite.Play(ZombieAnimationNames.eat);
	}

	/// <summary>
	/// Runs every frame of the attack. The zombie goes back to walking once the rock's health falls
	/// below zero or the rock is to its right, and damage is still applied on that frame.
	/// </summary>
	public void AttackRock()
	{
		if(attackableRock.isBurning)
		{
			SetAFlame();
		}
		zombieAnimation.Play(ZombieAnimationNames.eat);
		if(attackableRock.GetHealth() < 0 || attackableRock.transform.position.x > transform.position.x)
		{
			CommenceWalkToCatapult();
		}
		attackableRock.DamageRock(damage);
	}

	public void AttackAnvil()
	{
		zombieAnimation.Play(ZombieAnimationNames.eat);
		if(attackableAnvil.GetHealth() < 0 || attackableAnvil.transform.position.x > transform.position.x)
		{
			CommenceWalkToCatapult();
		}
		attackableAnvil.DamageAnvil(damage);
	}

	public void AttackAccordeon()
	{
		zombieAnimation.Play(ZombieAnimationNames.eat);
		if(attackableAccordeon.GetHealth() < 0 || attackableAccordeon.transform.position.x > transform.position.x)
		{
			CommenceWalkToCatapult();
		}
		attackableAccordeon.DamageAccordeon(damage);
	}

	public void CarrySquirrel()
	{
		ResyncWalkAnimations();
		transform.Translate(new Vector3(walkSpeed * Time.deltaTime, 0,0));
		// The hand-off happens within 260 on x of the boss: the boss takes the squirrel, its slot
		// is marked red, and the zombie turns and walks back.
		if(Mathf.Abs(controllers.gameController.bossAI.transform.position.x - transform.position.x) < minBossDistance && hasSquirrel)
		{
			controllers.gameController.bossAI.CommenceEatSquirrel(carriedSquirrel);
			controllers.gameView.SetSquirrelRed(squirrelID);
			transform.localScale = transform.localScale.SetX(-transform.localScale.x);
			hasSquirrel = false;
			CommenceWalkToCatapult();
		}
	}

	public void CommenceAttackCatapult()
	{
		behaviour = ZombieBehaviours.AttackCatapult;
		zombieAnimatedSprite.Play(ZombieAnimationNames.eat);
	}

	public void AttackCatapult()
	{
		zombieAnimation.Play(ZombieAnimationNames.eat);
		// Damage is scaled by frame time, so a damage of 1 removes one point of catapult health
		// per second.
		controllers.gameModel.catapultHealth -= Time.deltaTime * damage;

		if(controllers.gameModel.catapultHealth < 0)
		{
			CommenceDestroyedCatapult();
		}
	}

	public void DropCoins()
	{
		if(!controllers.gameModel.MoreCoinsAllowed())
		{
			return;
		}
		// Random.Range with integers excludes the upper bound, so 0, 1 or 2 coins fall; the
		// allowance is checked once, not per coin.
		int numberOfCoinsToDrop = Random.Range(0,3);
		if(numberOfCoinsToDrop > 0 && controllers.gameModel.MoreCoinsAllowed())
		{
			for(int i = 0; i < numberOfCoinsToDrop; i ++)
			{
				GameObject coin = Instantiate(controllers.gamePrefabs.coin, transform.position, Quaternion.identity) as GameObject;
				// Each coin is placed at the main camera's z plus 150.
				coin.transform.position = coin.transform.position.SetZ(Camera.mainCamera.transform.position.z + 150);
				coin.GetComponent<Coin>().Init(controllers);
			}
		}
	}

	public void CommenceDie()
	{
		// Life is zeroed and behaviour is set to Die, which stops DamageBody from calling this
		// again.
		headLife = 0;
		bodyLife = 0;
		heathBar.SetNoHealth();
		controllers.gameController.TrySetLevelComplete(false);
		DropCoins();
		behaviour = ZombieBehaviours.Die;
		zombieAnimatedSprite.Play(ZombieAnimationNames.death);
		if(setDeathAnimSpeed)
		{
			zombieAnimation[ZombieAnimationNames.death].speed = newDeathAnimSpeed;
		}
		zombieAnimation.Play(ZombieAnimationNames.death);
		// This 0.5 is set after the optional newDeathAnimSpeed, so it replaces it.
		zombieAnimation.animation[ZombieAnimationNames.death].speed = 0.5f;
		controllers.gameModel.score ++;
		controllers.gameController.RemoveZombieFromAIList(zombieAINumber);
		// A carried squirrel is dropped back to the squirrels' start height and returned to its
		// old slot, and the counts are moved back.
		if(hasSquirrel)
		{
			if(carriedSquirrel != null)
			{
				carriedSquirrel.parent = controllers.gameView.gameElements;
				carriedSquirrel.position = carriedSquirrel.position.SetY(controllers.gameView.squirrelsStartPosition.position.y);
				carriedSquirrel.rotation = Quaternion.identity;
				controllers.gameModel.squirrelsRemaining ++;
				controllers.gameModel.squirrelsCarriedByZombies --;
				controllers.gameView.squirrelsPositions[carriedSquirrelNumber] = carriedSquirrel;
			}
		}
		zombieAnimation.transform.Translate(new Vector3(-100,0,0));
	}

	public void Die()
	{
		// The object is destroyed only once the death clip has finished playing.
		if(!zombieAnimation.isPlaying)
		{
			Destroy(gameObject);
			controllers.gameController.UpdateZombieCounter();
		}
	}

	public void CheckSquirrelsDistance()
	{
		for(int i = 0; i < controllers.gameView.squirrelsPositions.Length; i++)
		{
			if(controllers.gameView.squirrelsPositions[i] != null)
			{
				// A squirrel within 50 on x is removed from the shared array, so no other zombie
				// can take it. It is then fixed to the carrying arm and offset 30 units along its
				// negative y.
				if(Mathf.Abs(controllers.gameView.squirrelsPositions[i].position.x - transform.position.x) < minSquirrelDistance)
				{
					carriedSquirrel = controllers.gameView.squirrelsPositions[i];
					carriedSquirrelNumber = i;
					controllers.gameView.squirrelsPositions[i] = null;
					carriedSquirrel.audio.PlayOneShot(SoundsRegistry.GetSound("squirell_took"));
					carriedSquirrel.parent = carryingArm;
					carriedSquirrel.transform.localPosition = Vector3.zero;
					carriedSquirrel.Translate(new Vector3(0, -30, 0));
					carriedSquirrel.transform.localPosition = carriedSquirrel.transform.localPosition.SetZ(0);
					CommenceCarrySquirrel(i);
				}
			}
		}
	}

	//------------------------------------
	//Catapult Destruction
	//------------------------------------

	private void CommenceDestroyedCatapult()
	{
		// The catapult is destroyed once, and the zombie switches to DestroyedCatapult, which only
		// plays idle from then on.
		zombieAnimation.Play(ZombieAnimationNames.eat);
		behaviour = ZombieBehaviours.DestroyedCatapult;
		controllers.catapultController.DestroyCatapult();
	}

	private void DestroyedCatapult()
	{
		zombieAnimation.Play( ZombieAnimationNames.idle);
	}

}
