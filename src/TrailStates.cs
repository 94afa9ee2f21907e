/*
 * An enumeration whose single value, Solid, is also its default.
 */
using UnityEngine;

public enum TrailStates
{
		Solid,
}
