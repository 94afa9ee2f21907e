/*
 * Component holding one inspector-assignable Transform reference and no behavior of its own.
 */
using UnityEngine;

public class AnmationPointer : MonoBehaviour
{
	public Transform neededAnimation;
}
