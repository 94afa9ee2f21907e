/*
 * Declares EtceteraGUIManagerThree as a MonoBehaviour with no fields, methods or callbacks.
 */
using UnityEngine;


public class EtceteraGUIManagerThree : MonoBehaviour
{
}
