/*
 * A thrown rock that never tests for zombie hits. Init registers it in gameController.activeRocks
 * at its pool index, and other code wears it down through DamageRock until it removes itself from
 * that array and returns to the pool.
 */
using UnityEngine;

public class Rock : BaseWeapon { 
	
	public ParticleEmitter flame;
	public int healthMax=10; 
	public float health=10;
	
	
	public void Init () {
		
		InitMotion();
		if (flame!=null)
			flame.ClearParticles();
		health=healthMax;
		groundClearance=.15f; 
		weaponSprite.color=Color.white;

		//registering
		controllers.gameController.activeRocks[poolIndex]=this;
		
	}
	
	
	
	//doesnt collide with zombies
	public override void UpdateWeaponActive () {
	
	}
	
	public override void InitWeaponActive () {
	}
	
	/// <summary>
	/// The damage value is a rate per second, scaled by deltaTime. For example, damage 5 empties a
	/// full health of 10 in about 2 s, and the sprite fades as health passes below 1.
	/// </summary>
	public void DamageRock (int damage) {
		health-=Time.deltaTime*damage;
		
		//gravity falling!
		if (health<healthMax){
			if (!rigidbody.isKinematic){
				rigidbody.velocity=new Vector3(0,rigidbody.velocity.y,0);
				rigidbody.angularVelocity= new Vector3(0,0,0);
			}
		}
		
		if (health<1){
			weaponSprite.color=new Color(1,1,1,health);
		}
		if (health<0){
			//deregistering
			controllers.gameController.activeRocks[poolIndex]=null;
			
			DeactivateObject();
		}
	}
	
	public float GetHealth () {
		return health;
	}
	
	
	//doent collide with zombies;
	public override void UpdateWeaponFlyingCollisions () {
	
	}

}
