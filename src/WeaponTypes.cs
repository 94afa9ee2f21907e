/*
 * Names weapon kinds; None is value zero, so a default-initialised field holds no weapon.
 */
using UnityEngine;

public enum WeaponTypes
{
		None,
		Axe,
		Suriken,
		Mine,
		Bomb,
		Rock,
		Dynamite,
		BurningAxe,
		Granade,
		DoubleAxe,
		Molotov,
		Torch,
		TNT,
		Anvil,
		BurningDoubleAxe,
		SawBlade,
		Accordeon,
		DynamitePack,
		GoldenBomb,
		BurningRock,
		BurningAccordeon,
}
