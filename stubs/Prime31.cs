// Stand-in for the Prime31 Android plugins: the native alert (EtceteraAndroid) and in-app billing
// (IABAndroid, IABAndroidManager). There is no billing service here: every purchase answers unpaid
// (purchaseFailedEvent). Only a test's own call of IABAndroidManager.RaisePurchaseSucceeded
// answers paid.
using System;
using UnityEngine;

public static class EtceteraAndroid
{
	public static void showAlert(string title, string message, string positiveButton)
	{
		Debug.Log("Alert: " + title + " | " + message + " [" + positiveButton + "]");
	}
}

public static class IABAndroid
{
	public static void init(string publicKey)
	{
		Debug.Log("IABAndroid.init: no billing service in this build");
	}

	public static void purchaseProduct(string productId)
	{
		Debug.Log("IABAndroid.purchaseProduct: " + productId + " not paid");
		IABAndroidManager.RaisePurchaseFailed(productId);
	}
}

public static class IABAndroidManager
{
	// With no billing service, six of these are never raised here (warning 67).
#pragma warning disable 0067
	public static event Action<bool> billingSupportedEvent;
	public static event Action<string, string> purchaseSignatureVerifiedEvent;
	public static event Action<string> purchaseSucceededEvent;
	public static event Action<string> purchaseCancelledEvent;
	public static event Action<string> purchaseRefundedEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action transactionsRestoredEvent;
	public static event Action<string> transactionRestoreFailedEvent;
#pragma warning restore 0067

	// For tests only: the one way to get a paid answer.
	public static void RaisePurchaseSucceeded(string productId)
	{
		if (purchaseSucceededEvent != null)
		{
			purchaseSucceededEvent(productId);
		}
	}

	internal static void RaisePurchaseFailed(string productId)
	{
		if (purchaseFailedEvent != null)
		{
			purchaseFailedEvent(productId);
		}
	}
}
