/*
 * Empty MonoBehaviour; attaching it adds no fields, callbacks or behavior.
 */
using BeldeVik;
using UnityEngine;


public class AdWhirlAdapter : MonoBehaviour
{
}
