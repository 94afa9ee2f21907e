using UnityEngine;

/// <summary>
/// Each name is also the WeaponSelectionButton method that runs in that state.
/// </summary>
public enum WeaponButtonStates
{
		InSelectionTable,
		TravellingToWeaponsBar,
		InWeaponsBar,
		TravellingToSelectionTable,
}
