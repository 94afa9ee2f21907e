using UnityEngine;

namespace BeldeVik
{
public class BeldeVikUnityAndroidWrapper
{
	public static void CallAndroidMethod(string method, string appId)
	{
		#if UNITY_ANDROID
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		
		AndroidJavaClass revmobUnity = new AndroidJavaClass("com.bcfg.adsclient.BeldeVik");
		revmobUnity.CallStatic(method, currentActivity, appId);
		#endif
    }
}
}
