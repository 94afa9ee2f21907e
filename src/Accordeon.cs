/*
 * Pooled weapon whose health is worn down by DamageAccordeon; Init refills it and lists the object
 * in the game controller's active accordeons at its pool index, and running out of health removes
 * it from that list and returns it to the pool.
 */
using UnityEngine;

public class Accordeon:BaseWeapon {
	
	public ParticleEmitter flame;

	public float health = 10f;
	public int healthMax = 10;
	
	public void Init()
	{
		InitMotion();
		health = healthMax;
		if (flame != null)
		{
			flame.ClearParticles ();
		}
		health = healthMax;
		groundClearance = 0.15f;
		weaponSprite.color = Color.white;

		controllers.gameController.activeAccordeons[poolIndex] = this;
	}
	
	public override void UpdateWeaponActive()
	{

	}
	public override void InitWeaponActive ()
	{
		
	}
	public override void UpdateWeaponFlyingCollisions()
	{

	}
	
	public void DamageAccordeon(int damageForce)
	{

		// Called every frame, this removes damageForce health per second; once health is below 1
		// it also serves as the sprite's alpha, so the weapon fades out before it is removed.
		health -= Time.deltaTime*damageForce;

		if(health<healthMax && !rigidbody.isKinematic)
		{
			rigidbody.velocity = new Vector3(0,rigidbody.velocity.y,0);
			rigidbody.angularVelocity = new Vector3(0,0,0);
		}

		if(health<1)
		{
			weaponSprite.color = new Color(1f,1f,1f,health);
		}

		if(health<0)
		{
			controllers.gameController.activeAccordeons[poolIndex] = null;
			DeactivateObject();
		}

	}
	
	public float GetHealth()
	{
		return health;
	}
}
