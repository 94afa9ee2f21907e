using UnityEngine;

/// <summary>
/// Names three menu pages; MainMenu, as value zero, is the default.
/// </summary>
public enum MenuPages
{
		MainMenu,
		SelectLocation,
		SelectLevel,
}
