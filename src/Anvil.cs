/*
 * Pooled weapon with health like the accordeon, listed in the game controller's active anvils at
 * its pool index. While its body moves right faster than 1 unit per second, it checks for hits on
 * zombies and bosses. DamageAnvil wears its health down until the anvil leaves the list and
 * returns to the pool.
 */
using UnityEngine;

public class Anvil:BaseWeapon {
	
	public ParticleEmitter flame;

	public float health = 10f;
	public int healthMax = 10;
	
	public void Init()
	{
		InitMotion();

		if (flame != null)
		{
			flame.ClearParticles ();
		}
		health = healthMax;
		groundClearance = 0.15f;
		weaponSprite.color = Color.white;

		controllers.gameController.activeAnvils[poolIndex] = this;



	}
	
	public override void UpdateWeaponActive()
	{
		if(!rigidbody.isKinematic)
		{
			if(rigidbody.velocity.x>1)
			{
				
				CheckZombieCollisions();
				CheckZombieBossCollisions();
			}
		}
	}
	public override void InitWeaponActive ()
	{
		
	}
	public override void UpdateWeaponFlyingCollisions()
	{

	}
	
	public void DamageAnvil(int damage)
	{
		health -= Time.deltaTime*damage;

		if(health<healthMax && !rigidbody.isKinematic)
		{
			// An anvil moving right at 200 or more keeps its speed when damaged; slower ones lose
			// their horizontal speed and spin.
			if(rigidbody.velocity.x<200)
			{
				rigidbody.velocity = new Vector3(0,rigidbody.velocity.y,0);
				rigidbody.angularVelocity = new Vector3(0,0,0);
			}
		}

		if(health<1)
		{
			weaponSprite.color = new Color(1f,1f,1f,health);
		}
		

		if(health<0)
		{
			controllers.gameController.activeAnvils[poolIndex] = null;
			DeactivateObject();
		}
	}

	public float GetHealth()
	{
		return health;
	}
}
