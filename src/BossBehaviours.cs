/*
 * Names the boss's behaviour states, including idling, eating, specific attacks and dying.
 */
using UnityEngine;

public enum BossBehaviours
{
		IdleWait,
		EatSquirrel,
		WalkToCatapult,
		AttackCatapult,
		Die1,
		AttackRock,
		AttackAnvil,
		AttackAccordeon,
		DestroyedCatapult,
}
