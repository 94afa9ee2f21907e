/*
 * Empty MonoBehaviour with no members, so attaching it changes nothing.
 */
using UnityEngine;

public class AdWhirlGUIManager : MonoBehaviour
{
}
