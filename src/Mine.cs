/*
 * A proximity mine. After the base flight it becomes Active, snaps upright and moves to the
 * level's height, and each step it runs the method named after its MineStates value. Waiting
 * watches for any zombie or the boss within range. Countdown plays a looping sound and counts
 * down, then the explosion deals damage once, and Exploding only runs the fade and pooling timers.
 */
using UnityEngine;

public class Mine : BaseWeapon {
	
	public tk2dSprite redLight;
	enum RedLightStates {
		Increasing,
		Decreasing
	}
	
	RedLightStates redLightState;
	
	public enum MineStates {
		Waiting,
		Countdown,
		Exploding
	}
	
	public MineStates mineBehaviour;
	
	public TextMesh labelCountdown;
	
	float countDownTimerMax=6;
	float countDownTimer;
	
	float explosionTimerMax=1;
	float explosionTimer;
	
	float timeToPoolMax=2;
	float timeToPool;
	
	public ParticleEmitter explosion;
	
	/// <summary>
	/// The 2D distance to a zombie's or the boss's body centre that starts the countdown.
	/// </summary>
	static int mineCountdownRange=300;
	
	/// <summary>
	/// When InitMotion runs after this, timeToStop starts at 0, so the mine turns Active on its
	/// first step below groundClearance after 2 s of flight.
	/// </summary>
	void Start () {
		timeToStopMax=0; 
	}
	
	public void Init () {
		labelCountdown.text="";
		InitMotion();
		groundClearance=-100;
		explosionTimer=explosionTimerMax;
		timeToPool=timeToPoolMax;
	}
	
	/// <summary>
	/// Alpha moves by 1 per second between 0 and 1, so one fade out and back in takes about 2 s.
	/// </summary>
	void UpdateRedLight (){
		if (redLightState==RedLightStates.Increasing){
			redLight.color=new Color(1,1,1,redLight.color.a+Time.deltaTime);
			if (redLight.color.a>=1){
				redLightState=RedLightStates.Decreasing;
			}
		} else if (redLightState==RedLightStates.Decreasing){
			redLight.color=new Color(1,1,1,redLight.color.a-Time.deltaTime);
			if (redLight.color.a<=0){
				redLightState=RedLightStates.Increasing;
			}
		}
		
	}
	
	public override void UpdateWeaponActive () {	
			UpdateRedLight();
			
			
			// The enum value's name is used as a method name, so the MineStates entries must keep
			// matching Waiting, Countdown and Exploding.
			StartCoroutine(mineBehaviour.ToString());
			
			transform.rotation=Quaternion.identity;
			
			
	}
	
	public override void InitWeaponActive() {
		CommenceWaiting();
		labelCountdown.text="";
		countDownTimer=countDownTimerMax;
		
		
		transform.rotation=Quaternion.identity;
		rigidbody.velocity=new Vector3(0,0,0);
	
		rigidbody.angularVelocity= new Vector3(0,0,0);
		
		transform.position=Utils.SetY(transform.position, controllers.gameView.levelPosition.position.y);
	}
	
	public void Waiting () {
	
		for (int i=0;i<controllers.gameController.zombieAIs.Length;i++){
		
			if (controllers.gameController.zombieAIs[i]!=null){
				
					float distance = Utils.Get2DDistance(transform.position,controllers.gameController.zombieAIs[i].bodyCenter.position);
			
					if (distance<mineCountdownRange){
						CommenceCountdown();
					}
			}
		}
		
		if (controllers.gameController.bossAI!=null){
			float distance = Utils.Get2DDistance(transform.position,controllers.gameController.bossAI.bodyCenter.position);
			
					if (distance<mineCountdownRange){
						CommenceCountdown();
					}
		} 
		
	}
	
	public void CommenceWaiting () {
		mineBehaviour=MineStates.Waiting;
	}
	
	/// <summary>
	/// Example: the timer starts at 6, the label shows the truncated values 5, 4, 3, 2 and 1, and
	/// the mine explodes once the timer drops below 1, about 5 s after the countdown starts.
	/// </summary>
	public void Countdown () {
		countDownTimer-=Time.deltaTime;
		labelCountdown.text=((int) countDownTimer+"");
		if (countDownTimer<1){
			CommenceExploding();	
		}
	}
	
	public void CommenceCountdown () {
		audio.loop=true;
		audio.clip=SoundsRegistry.GetSound("mine_countdown");
		audio.Play();
		
		mineBehaviour=MineStates.Countdown;
	}
	
	public void Exploding () {
		UpdateExplosion();
	}
	
	public void CommenceExploding () {
		audio.Stop();
		audio.loop=false;
		audio.clip=SoundsRegistry.GetSound("mine_explosion");
		audio.Play();
		
		labelCountdown.text="";
		mineBehaviour=MineStates.Exploding;
		InitMineExplosion();
	}
	
	void UpdateExplosion () {
		
		explosionTimer-=Time.deltaTime;
		timeToPool-=Time.deltaTime;
		if (explosionTimer<0){
			explosion.emit=false;
		}
		if (timeToPool<0){
			objectPool.poolObjects[poolIndex].DectivateObject();
		}
	}
	
	/// <summary>
	/// Damage is applied once, here; the Exploding state afterwards only runs the timers.
	/// </summary>
	public void InitMineExplosion () {
		controllers.cameraShake.StartShake(1);
		explosion.emit=true;
		weaponImage.active=false;
		// A mine's weapon range is 0, so only the area check deals damage, to every zombie in range.
		if (CheckZombieCollisions() || CheckZombieBossCollisions()){
			Debug.Log("mine exploded!");
		}
		CheckZombieCollisionsExplosion();
	}
	
	
	public override void UpdateWeaponFlyingCollisions () {
		//nothing
	}

}
