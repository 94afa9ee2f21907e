/*
 * Holds scene references to a catapult's moving pieces, rope points, loaded ammo and flame, which
 * the controller reads to animate and load the catapult.
 */
using UnityEngine;

public class CatapultParts : MonoBehaviour 
{
	public GameObject catapultBody;
	public GameObject catapultCogWheel1;
	public GameObject catapultCogWheel2;
	public GameObject catapultCogWheel3;
	public GameObject catapultSpoon;
	public GameObject catapultWheel1;
	public GameObject catapultWheel2;
	public GameObject triangle;
	public GameObject loadedAmmo;
	public Transform rope1Pos1;
	public Transform rope1Pos2;
	public Transform rope2Pos1;
	public ParticleEmitter flame;		
}
