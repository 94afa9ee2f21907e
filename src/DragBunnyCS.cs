/*
 * Lets the player drag a rigidbody sideways with the mouse, between two marker transforms, during
 * the physics step. Init must run first: it places the object at bunnyMaxPos, records its starting
 * y and z, finds the camera and squares moveLimit, and FixedUpdate does nothing until then. While
 * the button is held, gravity is switched off, catapultController gets OnDrag and the object steps
 * toward the mouse's x. Releasing calls StopDraging, which restores the saved rigidbody settings,
 * snaps y and z back and sends OnStopDrag.
 */
using UnityEngine;

public class DragBunnyCS : MonoBehaviour {
	public float addHeightWhenClicked = 0.0f;
	public float moveLimit = 0.5f;
	public float collisionMoveFactor = 0.01f;
	public int normalCollisionCount = 1;
	public bool freezeRotationOnDrag = true;
	public Camera cam;
	Rigidbody myRigidbody;
	Transform myTransform;
	public bool canMove = false;


	float yPos;
	bool gravitySetting, freezeRotationSetting;
	float sqrMoveLimit;
	int collisionCount = 0;
	Transform camTransform;

	public Transform bunnyMinPos;
	public Transform bunnyMaxPos;

	public GameObject catapultController;
	
	public float initZPos;
	public float initYPos;

	bool allowDrag = false;
	bool wasDragging = false;

	public Controllers controllers;
	
	public void Init()
	{
		transform.position = bunnyMaxPos.position;
		initZPos = transform.position.z;
		initYPos = transform.position.y;
		myRigidbody = rigidbody;
		myTransform = transform;
		inited = true;
		if (!cam)
			cam = Camera.main;
		if (!cam)
		{
			Debug.LogError("Can't find camera tagged MainCamera");
			return;
		}
		camTransform = cam.transform;

		// Actual distance is magnitude squared, so must square our move limit before comparing
		sqrMoveLimit = moveLimit * moveLimit;
	}
	
	/// <summary>
	/// Contacts are counted in and out so FixedUpdate can tell when more than normalCollisionCount
	/// things are touching.
	/// </summary>
	void OnCollisionEnter()
	{
		collisionCount++;
	}
	
	void OnCollisionExit()
	{
		collisionCount--;
	}
	
	void SetAllowDrag(bool allow)
	{
		allowDrag = allow;
	}

	private bool inited;
	private bool initWeaponsButtons;

	void FixedUpdate()
	{
		if(!inited)
		{
			return;
		}

		// A release is handled before the drag step, so the saved rigidbody settings come back on
		// the first frame without the button.
		if(wasDragging)
		{
			if(!Input.GetMouseButton(0) )
			{
				StopDraging();
			}
		}

		if(!initWeaponsButtons)
		{
			controllers.gameController.weaponsSelectionCamera.enabled = true;
		}

		RaycastHit hit;
		Camera myCamera = Camera.main;
		
		// An unready weapon empties the catapult, but dragging stays allowed afterwards in either
		// case.
		allowDrag = controllers.gameController.IsWeaponReady(controllers.catapultController.selectedWeapon);
		if(!allowDrag)
		{
			controllers.catapultController.SetCatapultEmpty();
			allowDrag = true;
		}

		// The ray reaches 100 units and may hit any collider; once canMove is set, the drag
		// continues without a hit.
		if((Physics.Raycast(myCamera.ScreenPointToRay(Input.mousePosition), out hit, 100)
			 || canMove) && allowDrag)
		{
			if(Input.GetMouseButton(0))
			{
				controllers.gameView.StopReturningToCatapult();
				controllers.gameView.DisplayWeaponsSelection(false, true);
				canMove = true;
				myTransform.Translate(Vector3.up * addHeightWhenClicked);
				// The settings are saved on the first step of a drag only, before they are changed.
				if(!wasDragging)
				{
					gravitySetting = myRigidbody.useGravity;
					freezeRotationSetting = myRigidbody.freezeRotation;
				}
				myRigidbody.useGravity = false;
				myRigidbody.freezeRotation = freezeRotationOnDrag;
				yPos = myTransform.position.y;
				catapultController.SendMessage("OnDrag");
				wasDragging = true;
			}
			if(canMove)
			{
				myRigidbody.velocity = Vector3.zero;
				myRigidbody.angularVelocity = Vector3.zero;
				myTransform.position = myTransform.position.SetY(yPos);
				
				Vector3 mousePos = Input.mousePosition;
				// The mouse is projected at a depth equal to the camera's height above the object,
				// and only the x offset is kept. Example: moveLimit 0.5 gives sqrMoveLimit 0.25;
				// an offset of (3,0,0) has squared length 9, so it is cut to (0.5,0,0).
				Vector3 goalPos = cam.ScreenToWorldPoint( new Vector3(mousePos.x, mousePos.y, camTransform.position.y - myTransform.position.y) ) - myTransform.position;
				goalPos = new Vector3(goalPos.x, 0, 0);
				
				if(collisionCount > normalCollisionCount)
				{
					goalPos = goalPos.normalized * collisionMoveFactor; 
					// If running into something, just go in the goal direction at collisionMoveFactor
				}
				else if(goalPos.sqrMagnitude > sqrMoveLimit)
				{
					goalPos = goalPos.normalized * moveLimit;
					
					// else, if moving too fast and not colliding, constrain medium accurately to moveLimit
				}
				Vector3 newPossibleBunnyPosition = myRigidbody.position + goalPos;
				// A step landing outside the open range between bunnyMinPos and bunnyMaxPos is
				// dropped whole, not shortened.
				if(newPossibleBunnyPosition.x < bunnyMaxPos.position.x)
				{
					if(newPossibleBunnyPosition.x > bunnyMinPos.position.x)
					{
						myRigidbody.MovePosition(myRigidbody.position + goalPos);
					}
				}
			}
		}
	}
	
	public void StopDraging()
	{
		canMove = false;
		wasDragging = false;
		myRigidbody.useGravity = gravitySetting;
		myRigidbody.freezeRotation = freezeRotationSetting;
		transform.position = new Vector3(transform.position.x, initYPos, initZPos);
		catapultController.SendMessage("OnStopDrag");
	}
}
