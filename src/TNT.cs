/*
 * TNT counts down like the bomb once Active, but it also explodes on contact: in flight or while
 * Active, a zombie or boss hit sets it off at once. The blast damages only zombies within
 * explosion range, then the explosion is shown and the object is pooled after 2 s.
 */
using UnityEngine;

public class TNT : BaseWeapon {
	int countdownTimer;
	float currentCountdownSecond=0;
	enum BombBehaviour {
		Countdown,
		Explosion
	}
	
	public int countDownTimerMax = 10;
	float explosionTimerMax=1;
	float explosionTimer;
	float timeToPoolMax=2;
	float timeToPool;
	
	
	public TextMesh countdownText;
	BombBehaviour bombBehaviour;
	public ParticleEmitter sparks;
	public ParticleEmitter explosion;
	
	public void Init(){ 
		InitMotion();
		countdownTimer=countDownTimerMax;
		currentCountdownSecond=1;
		countdownText.text= string.Empty;
		explosion.emit=false;
		if(sparks!=null)
			sparks.gameObject.active=true;
		explosionTimer=explosionTimerMax;
		timeToPool=timeToPoolMax;
		bombBehaviour=BombBehaviour.Countdown;
	}
	
	public override void InitWeaponActive () {	
	}
	
	/// <summary>
	/// Setting Explosion first makes CheckCollisions skip any further contact tests, so the blast
	/// is triggered only once.
	/// </summary>
	public void InitBombExplosion () {
		if (GetComponent<AudioSource>()){
			GetComponent<AudioSource>().Play();
		}
		bombBehaviour=BombBehaviour.Explosion;
		countdownText.text=string.Empty;
		
		CheckZombieCollisionsExplosion();
		
		controllers.cameraShake.StartShake(1);
		explosion.emit=true;
		if(sparks!=null)
			sparks.gameObject.active=false;
		weaponImage.active=false;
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
	/// As with the bomb, a maximum of 10 shows 10 down to 0 and detonates about 11 s after turning
	/// Active, unless contact sets it off first.
	/// </summary>
	void UpdateBombCountdown () {
		countdownText.text = countdownTimer.ToString();
		
		currentCountdownSecond-=Time.deltaTime;
		countdownText.transform.rotation=Quaternion.identity;
		
		if (currentCountdownSecond<0){
			countdownTimer--;
			currentCountdownSecond=1;
			
			if (countdownTimer<0){
				//explode
				InitBombExplosion();
			}
				
		
		
		}
		
		
	}
	
	/// <summary>
	/// The contact test has already damaged the zombie or boss it hit before the area blast runs.
	/// </summary>
	void CheckCollisions () {
		
			if (bombBehaviour!=BombBehaviour.Explosion){
				if (CheckZombieCollisions()){
					InitBombExplosion();
				} else if (CheckZombieBossCollisions()){
					InitBombExplosion();
				}
		}
	}
	
	public override void UpdateWeaponActive () {
		//make a countDown bubble showing countDown (3)
		CheckCollisions();
		
		if (bombBehaviour==BombBehaviour.Countdown){
			UpdateBombCountdown();
		} else if (bombBehaviour==BombBehaviour.Explosion){
			UpdateExplosion();
		}
		
	}
	
	public override void UpdateWeaponFlyingCollisions () {
		
		
			CheckCollisions();
		
	}
	
}
