/*
 * A shuriken that hits the first zombie in range, or else the boss, whether in flight or while
 * Active, and goes straight back to the pool on a hit. If nothing is hit, it starts Disappearing
 * weaponLifeMax (3) seconds after turning Active.
 */
using UnityEngine;

public class Suriken : BaseWeapon { 
	static int weaponLifeMax=3;
	float weaponLife;
	
	void Start () {
		rigidbody.collider.material.bounciness=.5f;
	}
	
	public void Init () {
		InitMotion();
		groundClearance=.15f;
		
	}
	
	void CheckCollisions () {
			if (CheckZombieCollisions()){
				DeactivateObject();
			} else if (CheckZombieBossCollisions()){
				DeactivateObject();
			}
		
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
