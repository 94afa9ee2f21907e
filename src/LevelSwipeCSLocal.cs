using UnityEngine;

/// <summary>
/// Holds the swipe script that the main menu reads while the locations are dragged.
/// </summary>
public class LevelSwipeCSLocal : MonoBehaviour
{
	public SwipeControl swipeCtrl;
}
