using UnityEngine;
  
public class WeaponTrail : BasePoolableObject {
	private tk2dSprite trailSprite;
	private TrailStates trailState;
	private int timeSolid = 0;
	private float timeSolidMax = 5.0f;

	public WeaponTrail() : base() {

	}

	// Use this for initialization
	public void Start () {
		// Fetched once and cached for reuse by Init on every reuse from the pool.
		trailSprite = GetComponent<tk2dSprite>();
	}

	/// <summary>
	/// Needs Start to have run first; otherwise trailSprite is still null and setting its color
	/// throws.
	/// </summary>
	public void Init () {
		trailSprite.color = Color.white;
		trailState = TrailStates.Solid;
	}

	// Update is called once per frame
	public void Update () {
	
	}
}
