/*
 * Keeps a shadow under followObject: each frame it takes the object's x and z and the level
 * position's y, and it destroys itself once the followed object is gone.
 */
using UnityEngine;

public class Shadow : MonoBehaviour {

	public Controllers controllers;
	public GameObject followObject;

	void Start()
	{
		// Start reads controllers, so InitShadow has to run before it unless controllers is
		// already set on the component.
		transform.parent = controllers.levelObjects.levelPosition.transform;
	}

	void Update () 
	{
		if(followObject==null)
		{
			Destroy(this.gameObject);
			return;
		}

		transform.position = new Vector3(followObject.transform.position.x, transform.parent.position.y, followObject.transform.position.z);
	}

	public void InitShadow(Controllers controllers, GameObject followObject, float size)
	{
		this.controllers = controllers;
		this.followObject = followObject;

		transform.localScale = Utils.SetX(transform.localScale, size);
	}
}
