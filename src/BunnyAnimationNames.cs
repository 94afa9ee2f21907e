/*
 * Shared clip names for the bunny's attack and idle animations.
 */
using UnityEngine;

public static class BunnyAnimationNames
{
	public static string attack = "attack";
	public static string idle = "idle";
}
