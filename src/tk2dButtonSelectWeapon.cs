using UnityEngine;

/// <summary>
/// A tk2dButtonSingleTex that sends its weapon type with the message.
/// </summary>
public class tk2dButtonSelectWeapon : tk2dButtonSingleTex
{
	public WeaponTypes message = WeaponTypes.None;

	protected override void SendPressMessage()
	{
		targetObject.SendMessage(messageName, message);
	}
}
