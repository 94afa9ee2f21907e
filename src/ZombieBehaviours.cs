/*
 * Names zombie behaviour states, running from Spawn through attacks to Die.
 */
using UnityEngine;

public enum ZombieBehaviours
{
		Spawn,
		WalkToCatapult,
		CarrySquirrel,
		AttackCatapult,
		DestroyedCatapult,
		AttackRock,
		AttackAnvil,
		AttackAccordeon,
		Die,
}
