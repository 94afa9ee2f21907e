/*
 * Each call passes a Java method name and the app id to the Android wrapper, which runs it only in
 * Android builds.
 */
using System;
using UnityEngine;

namespace BeldeVik
{
    public class SDK
    {

        public static void RegisterInstall(String appId)
        {
            BeldeVikUnityAndroidWrapper.CallAndroidMethod("registerInstall", appId);
        }

        public static void ShowPopup(String appId)
        {
            Debug.Log("Showing Revmob popup!");

            BeldeVikUnityAndroidWrapper.CallAndroidMethod("showPopup", appId);
        }
    }
}
