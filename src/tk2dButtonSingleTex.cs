using UnityEngine;
using System.Collections;

/// <summary>
/// A button that grows while it is held and, when released over itself, sends messageName to
/// targetObject. Unlike tk2dButtonSelectInt it does not wait for an open dialog box to close,
/// since the dialog box's own buttons are of this kind.
/// </summary>
public class tk2dButtonSingleTex : MonoBehaviour
{
	public Camera viewCamera;
	public GameObject targetObject = null;
	public string messageName;

	bool buttonDown = false;
	protected float targetScale = 1.1f; // Target scale when pressed
	float scaleTime = 0.05f; // Time taken to scale
	float pressedWaitTime = 0.3f; // Time to wait after press is registered

	void Start()
	{
		// Uses the nearest ancestor with a camera, falling back to Camera.main.
		if (viewCamera == null) {
			Transform t = this.transform;
			while (t && t.camera == null) {
				t = t.parent;
			}
			viewCamera = t ? t.camera : Camera.main;
		}
		if (this.collider == null) {
			this.gameObject.AddComponent(typeof(BoxCollider));
		}
	}

	bool IsUnderCursor()
	{
		RaycastHit hitInfo;
		return collider.Raycast(viewCamera.ScreenPointToRay(Input.mousePosition), out hitInfo, 100000000.0f);
	}

	IEnumerator coScale(Vector3 defaultScale, float startScale, float endScale)
	{
		for (float time = 0.0f; time < scaleTime; time += Time.deltaTime) {
			this.transform.localScale = defaultScale * Mathf.Lerp(startScale, endScale, time / scaleTime);
			yield return 0;
		}
		this.transform.localScale = defaultScale * endScale;
	}

	IEnumerator coHandleButtonPress()
	{
		buttonDown = true;
		bool bPressed = true;
		Vector3 defaultScale = this.transform.localScale;
		yield return StartCoroutine(coScale(defaultScale, 1.0f, targetScale));

		// While the mouse is held, the button shrinks when the cursor leaves it and grows when it
		// comes back.
		while (Input.GetMouseButton(0)) {
			if (bPressed != IsUnderCursor()) {
				bPressed = !bPressed;
				yield return StartCoroutine(bPressed ? coScale(defaultScale, 1.0f, targetScale) : coScale(defaultScale, targetScale, 1.0f));
			}
			yield return 0;
		}

		if (bPressed) {
			yield return StartCoroutine(coScale(defaultScale, targetScale, 1.0f));
			if (targetObject) {
				SendPressMessage();
			}
			yield return new WaitForSeconds(pressedWaitTime);
		}
		buttonDown = false;
	}

	protected virtual void SendPressMessage()
	{
		targetObject.SendMessage(messageName);
	}

	void Update()
	{
		if (!buttonDown && Input.GetMouseButtonDown(0) && IsUnderCursor()) {
			StartCoroutine(coHandleButtonPress());
		}
	}
}
