/*
 * Names two trail sizes; TrailLarge is value zero and so the default.
 */
using UnityEngine;

public enum TrailTypes
{
		TrailLarge,
		TrailSmall,
}
