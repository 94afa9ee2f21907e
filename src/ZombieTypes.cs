/*
 * Names sixteen zombie kinds, each valued by its position starting from zero.
 */
using UnityEngine;

public enum ZombieTypes
{
		WaffleBro1,
		WaffleBro2,
		PlumyMcClane,
		Woopsie,
		Chompsky,
		CreepyMcCreep,
		GardenerOtto,
		InertBert,
		JakkiDeForest,
		JohnyRedHood,
		MadRusty,
		MikkiJaws,
		Mmrg,
		QuarterbackShea,
		ShotgunStopper,
		Wilma
}
