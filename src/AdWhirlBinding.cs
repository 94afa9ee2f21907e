/*
 * Empty plain class with no members; it is not a component.
 */
using UnityEngine;

public class AdWhirlBinding
{
}
