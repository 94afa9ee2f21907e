using UnityEngine;

/// <summary>
/// One GUI page; the controllers show and hide the whole page through it.
/// </summary>
public class GUIManager : MonoBehaviour
{
	public void EnableGUI()
	{
		gameObject.SetActiveRecursively(true);
	}

	public void DisableGUI()
	{
		gameObject.SetActiveRecursively(false);
	}
}
