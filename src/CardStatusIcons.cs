using UnityEngine;

/// <summary>
/// None hides the icon; the other names are also the icon's sprite names.
/// </summary>
public enum CardStatusIcons
{
		None,
		Reached,
		Bought,
}
