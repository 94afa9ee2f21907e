/*
 * A torch that, in flight and while Active, runs both the zombie and the boss tests every step
 * without stopping, so it keeps dealing damage on later steps while a target stays in range. It
 * starts Disappearing 3 s after turning Active.
 */
using UnityEngine;

public class Torch : BaseWeapon { 
	static int weaponLifeMax=3;
	float weaponLife;
	public ParticleEmitter flame;
	int minHeadDistance = 30;
	void Start () {
	}
	
	public void Init () {
		InitMotion();
		if (flame!=null)
			flame.ClearParticles();
		groundClearance=.15f;
	}
	
	void CheckCollisions () {
			CheckZombieCollisions();
			
		
			CheckZombieBossCollisions();
		
	}
	
	public override void UpdateWeaponActive () {
		CheckCollisions();
		
		
		weaponLife-=Time.deltaTime;
		if (weaponLife<0){
			weaponBehaviour=WeaponBehaviours.Disappearing;
			
			
			
			
		}	
	}
	
	public override void InitWeaponActive () {
		weaponLife=weaponLifeMax;
	}
	
	
	public override void UpdateWeaponFlyingCollisions () {
		CheckCollisions();
		
	}
	
}
