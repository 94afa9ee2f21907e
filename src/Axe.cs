/*
 * Pooled weapon that returns to the pool on its first hit on a zombie or boss, both while flying
 * and while active, and switches to Disappearing once its active lifetime of weaponLifeMax
 * seconds, set by InitWeaponActive, runs out.
 */
using UnityEngine;

public class Axe : BaseWeapon
{
	float weaponLife = 0f;
	static int weaponLifeMax = 3;
	int minHeadDistance = 30;
	
	public ParticleEmitter flame;
	
	void Start()
	{
		
	}
	
	public void Init()
	{
		InitMotion();
		if (flame != null)
		{
			flame.ClearParticles ();
		}
		groundClearance = 0.15f;
	}
	
	public override void UpdateWeaponActive()
	{
		// The boss check runs only when no zombie was hit.
		if(CheckZombieCollisions() || CheckZombieBossCollisions())
		{
			DeactivateObject();
		}
		weaponLife -= Time.deltaTime;

		if(weaponLife<0)
		{
			weaponBehaviour = WeaponBehaviours.Disappearing;
		}
	}
	
	public override void InitWeaponActive ()
	{
		weaponLife = weaponLifeMax;
	}
	public override void UpdateWeaponFlyingCollisions()
	{
		if(CheckZombieCollisions() || CheckZombieBossCollisions())
		{
			DeactivateObject();
		}
	}
	
	
}
