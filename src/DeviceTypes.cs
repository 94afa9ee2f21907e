/*
 * Picks an Iphone or Ipad layout from the screen and saves it in PlayerPrefs, alongside developer
 * and new-device flags. GetDeviceType reads the saved name back, so DetermineDeviceType must run
 * first on iOS and desktop players. The macOS editor and Android skip the saved value and get
 * Iphone.
 */
using System;
using UnityEngine;

/*This class determines what device this is running on and enables us to modify the
 * gameplay view etc accordingly */
public static class DeviceTypes
{
	private static String deviceTypesString = "DeviceTypes";
	private static String deviceNewOldString = "DeviceNewOld";
    private static String DEVICE_DEVELOPER_VERSION = "DEVICE_DEVELOPER_VERSION";

    public static void SetDeviceDeveloperVersion(bool isDeveloperVersion)
    {
        PlayerPrefsX.SetBool(DEVICE_DEVELOPER_VERSION, isDeveloperVersion);
    }

    public static bool GetDeviceDeveloperVersion()
    {
        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            return true;
        }

        return PlayerPrefsX.GetBool(DEVICE_DEVELOPER_VERSION, false);
    }

    public static void SetDeviceType(DeviceTypesList deviceType)
    {
        PlayerPrefs.SetString(deviceTypesString, deviceType.ToString());
    }

	public static void DetermineDeviceType ()
	{
		if ( Application.platform == RuntimePlatform.IPhonePlayer )
        {
			// On iOS, width alone decides: a 2048-wide screen saves Ipad and a 960-wide one saves
			// Iphone.
			if ( Screen.width >= 1024 ) /*ipad devices or iphone retina devices*/
            {
                SetDeviceType(DeviceTypesList.Ipad);
            }
            else /*basic iphone*/
            {
                SetDeviceType(DeviceTypesList.Iphone);
            }
        }
		else if ( Application.platform == RuntimePlatform.WindowsPlayer || 
			Application.platform == RuntimePlatform.OSXPlayer )
        {
			// Desktop players decide by aspect: 1136×640 gives 1.775 and saves Iphone, while
			// 1024×768 gives about 1.33 and saves Ipad. Other platforms save nothing.
			if ( GetSceneAspect() > 1.4f )
				SetDeviceType(DeviceTypesList.Iphone);
			else
				SetDeviceType(DeviceTypesList.Ipad);
        }
	}



	public static DeviceTypesList GetDeviceType()
	{
		if ( Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.Android )
		{
			return DeviceTypesList.Iphone;
		}

		// Parses the name written by SetDeviceType; with nothing saved, it falls back to Iphone.
		return (DeviceTypesList)Enum.Parse( typeof ( DeviceTypesList ), PlayerPrefs.GetString( deviceTypesString, DeviceTypesList.Iphone.ToString() ) );
	}

    /*determine if this device is a new one*/
    public static void DetermineDeviceNewOld()
    {
        // Always stores false, so GetDeviceNew is true only in the editor.
        PlayerPrefsX.SetBool(deviceNewOldString, false);
    }

	public static bool GetDeviceNew()
	{
		if ( Application.isEditor )
		{
			return true;
		}

		return PlayerPrefsX.GetBool( deviceNewOldString, false );
	}

	public static float GetSceneAspect()
	{
		return Camera.mainCamera.GetScreenWidth() / Camera.mainCamera.GetScreenHeight();
	}
}
