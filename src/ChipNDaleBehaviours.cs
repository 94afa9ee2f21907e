/*
 * Names four behaviour states, from waiting in the lair to escaping back to it.
 */
using UnityEngine;

public enum ChipNDaleBehaviours
{
		WaitInLair,
		WalkToSquirrel,
		CarrySquirrelToLair,
		EscapeToLair,
}
