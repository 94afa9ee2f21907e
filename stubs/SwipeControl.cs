// Stand-in for the SwipeControl swipe script: smoothValue follows a horizontal drag, one screen
// width per unit, growing as the drag goes left. It reads Input's mouse button and position, through
// which a touch screen reports its first touch.
using UnityEngine;

public class SwipeControl : MonoBehaviour
{
	public float smoothValue;

	bool dragging;
	float dragStartX;
	float dragStartValue;

	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			dragging = true;
			dragStartX = Input.mousePosition.x;
			dragStartValue = smoothValue;
		}
		if (dragging && Input.GetMouseButton(0))
		{
			smoothValue = dragStartValue + (dragStartX - Input.mousePosition.x) / Screen.width;
		}
		if (Input.GetMouseButtonUp(0))
		{
			dragging = false;
		}
	}
}
