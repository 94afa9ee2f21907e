using UnityEngine;

/// <summary>
/// The sound setting, saved in PlayerPrefs and applied as the listener's volume.
/// </summary>
public static class SoundOnOff
{
	static string soundOnOffString = "SoundOnOff";

	/// <summary>
	/// A missing key counts as sound on.
	/// </summary>
	public static bool GetSoundOnOff()
	{
		return PlayerPrefs.GetInt(soundOnOffString, 1) == 1;
	}

	public static void LoadAudioListenerVolume()
	{
		AudioListener.volume = GetSoundOnOff() ? 1f : 0f;
	}

	public static void ToggleSoundOnOff()
	{
		PlayerPrefs.SetInt(soundOnOffString, GetSoundOnOff() ? 0 : 1);
		LoadAudioListenerVolume();
	}
}
