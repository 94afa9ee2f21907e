/*
 * Distinguishes two device kinds; Iphone is value zero and so the default.
 */
using UnityEngine;

public enum DeviceTypesList
{
		Iphone,
		Ipad,
}
