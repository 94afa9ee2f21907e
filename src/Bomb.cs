/*
 * A timed bomb. Init prepares the base flight and a countdown; once the base class makes it
 * Active, the countdown ticks each fixed step. At the end the bomb deals area damage, shakes the
 * camera, shows the explosion and returns itself to the pool. Its flight collision test is empty,
 * so contact never sets it off.
 */
using UnityEngine;

public class Bomb : BaseWeapon {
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
	
	public void InitBombExplosion () {
		if (GetComponent<AudioSource>()){
			GetComponent<AudioSource>().Play();
		}
		CheckZombieCollisionsExplosion();
		CheckZombieBossCollisions();
		
		controllers.cameraShake.StartShake(1);
		explosion.emit=true;
		if(sparks!=null)
			sparks.gameObject.active=false;
		weaponImage.active=false;
	}
	
	/// <summary>
	/// Emission stops after explosionTimerMax (1 s), and the object goes back to the pool after
	/// timeToPoolMax (2 s).
	/// </summary>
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
	/// Example with countDownTimerMax 10: the label reads 10 at first and drops by one each second.
	/// The explosion fires when the count would go below 0, about 11 s after the bomb turns Active.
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
				bombBehaviour=BombBehaviour.Explosion;
				countdownText.text=string.Empty;
				
				InitBombExplosion();
			}
				
		
		
		}
		
		
	}
	
	public override void UpdateWeaponActive () {
		//make a countDown bubble showing countDown (3)
		if (bombBehaviour==BombBehaviour.Countdown){
			UpdateBombCountdown();
		} else if (bombBehaviour==BombBehaviour.Explosion){
			UpdateExplosion();
		}
		
	}
	
	public override void UpdateWeaponFlyingCollisions () {
	}
}
