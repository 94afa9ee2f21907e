using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(tk2dSprite))]
[AddComponentMenu("2D Toolkit/GUI/tk2dButton")]
public class tk2dButtonSelectInt : MonoBehaviour 
{
	public Camera viewCamera;
	public AudioClip buttonDownSound, buttonUpSound, buttonPressedSound;
	public string buttonDownSprite = "button_down";
	public string buttonUpSprite = "button_up";
	public string buttonPressedSprite = "button_up";

	public GameObject targetObject = null;
	public string messageName;
	public int message = 0;
	
	// Internal variables
	tk2dSprite		sprite;
	bool			buttonDown = false;
	int				buttonDownSpriteId = -1;
	int				buttonUpSpriteId = -1;
	int				buttonPressedSpriteId = -1;
	float			targetScale = 1.1f; // Target scale when pressed
	float			scaleTime = 0.05f; // Time taken to scale
	float			pressedWaitTime = 0.3f; // Time to wait after press is registered
	public float		colliderScale = 1.0f;
	
	void Start()
	{
		// find a default view camera in ascendants
		if (viewCamera == null) {
			Transform t = this.transform;
			// Uses the nearest ancestor with a camera, falling back to Camera.main.
			while (t && t.camera == null) {
				t = t.parent;
			}
			if (t && t.camera != null) {
				viewCamera = t.camera;
			}
			if (viewCamera == null) {
				viewCamera = Camera.main;
			}
		}
		
		sprite = (tk2dSprite)GetComponent(typeof(tk2dSprite));
		buttonDownSpriteId = sprite.GetSpriteIdByName(buttonDownSprite);
		buttonUpSpriteId = sprite.GetSpriteIdByName(buttonUpSprite);
		buttonPressedSpriteId = sprite.GetSpriteIdByName(buttonPressedSprite);
		
		// Add a collider automatically if not present
		if (this.collider == null)
		{
			BoxCollider c = (BoxCollider)this.gameObject.AddComponent(typeof(BoxCollider));
			// With extents (1, 0.5, 0) and colliderScale 1.5, this gives (1.5, 0.75, 0.2).
			Vector3 ext = c.extents * colliderScale;
			ext.z = 0.2f;
			c.extents = ext;
		}
	}

	void PlaySound(AudioClip source)
	{
		if (this.audio && source) 
		{
			this.audio.PlayOneShot(source);
		}
	}
	
	IEnumerator coScale(Vector3 defaultScale, float startScale, float endScale)
	{
		Vector3 currentScale = defaultScale;
		float currentTime = 0.0f;
		
		while (currentTime < scaleTime) 
		{
			// increment
			float t = Mathf.Clamp01(currentTime / scaleTime);
			float scl = Mathf.Lerp(startScale, endScale, t);
			currentScale = defaultScale * scl;
			this.transform.localScale = currentScale;
			currentTime += Time.deltaTime;
			yield return 0;
		}
		// The loop can stop short of t = 1, so this sets the final scale exactly.
		this.transform.localScale = defaultScale * endScale;
	}
	
	IEnumerator coHandleButtonPress()
	{
		// Set before any yield so Update cannot start a second press coroutine; it stays true
		// until the end, including the post-press wait.
		buttonDown = true;
		bool bPressed = true;
		// Captured once, before scaling, so every shrink returns to exactly this size.
		Vector3 defaultScale = this.transform.localScale;
		
		// Perform button down actions here
		yield return StartCoroutine(coScale(defaultScale, 1.0f, targetScale));
		PlaySound(buttonDownSound);

		// Basically wait until the mouse is released
		// Check if the cursor is still hovering
		while (Input.GetMouseButton(0)) 
		{
			Ray ray = viewCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hitInfo;
			bool bColliderHit = collider.Raycast(ray, out hitInfo, 100000000.0f);
			
			// Acts only when the hover state changes, so each exit or re-entry scales and plays
			// its sound once.
			if (bPressed == true && bColliderHit == false) {
				// its let go
				yield return StartCoroutine(coScale(defaultScale, targetScale, 1.0f));
				PlaySound(buttonUpSound);
				bPressed = false;
			} else if (bPressed == false && bColliderHit == true) {
				// its back
				yield return StartCoroutine(coScale(defaultScale, 1.0f, targetScale));
				PlaySound(buttonDownSound);
				bPressed = true;
			}
			yield return 0;
		}
		
		// send event on press
		if (bPressed) 
		{
			// Perform button released actions here
			yield return StartCoroutine(coScale(defaultScale, targetScale, 1.0f));
			
			PlaySound(buttonPressedSound);
	
			// Send message
			if (targetObject) {
				targetObject.SendMessage(messageName, message);
			}
			
			// Extra input lockout: buttonDown stays true for pressedWaitTime after the message is
			// sent.
			yield return new WaitForSeconds(pressedWaitTime);
		}
		
		buttonDown = false;
	}

	// Update is called once per frame
	void Update () 
	{
		// This stops only new presses; a press already in progress keeps running.
		if (DialogBox.GetIsDialogBoxOpen()) return;
		if (!buttonDown && Input.GetMouseButtonDown(0))
		{
			// Checking for mouse hover only works when there's a collider
			Ray ray = viewCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hitInfo;
			if (collider.Raycast(ray, out hitInfo, 100000000.0f))
			{
				StartCoroutine(coHandleButtonPress());
			}
		}
	}
}
