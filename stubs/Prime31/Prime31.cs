// Stand-ins for Prime31's Android plug-ins (not the plug-ins): they print what they are asked to show or
// send. Billing answers on a later frame, as the device does, and the purchase fails: it is unpaid. Only a
// test's own call (IABAndroid.s_answer) makes it answer otherwise.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class EtceteraAndroid
{
	private static string[] s_buttons;

	public static void showAlert(string _title, string _message, string _positiveButton)
	{
		showAlert(_title, _message, _positiveButton, null);
	}

	public static void showAlert(string _title, string _message, string _positiveButton, string _negativeButton)
	{
		s_buttons = new[] { _positiveButton, _negativeButton };
		Engine.Print(string.Format("alert: {0} | {1} [{2}]", _title, _message, string.Join("] [", _positiveButton, _negativeButton ?? "").TrimEnd('[', ' ', ']')));
	}

	public static void showEmailComposer(string _toAddress, string _subject, string _text, bool _isHTML)
	{
		Engine.Print(string.Format("e-mail composer: to {0} | {1} | {2}", _toAddress, _subject, _text));
	}

	// The host clicks a label of the alert shown; false when no alert shows it.
	public static bool Click(string _label)
	{
		if (s_buttons == null || Array.IndexOf(s_buttons, _label) < 0)
			return false;
		s_buttons = null;
		EtceteraAndroidManager.Clicked(_label);
		return true;
	}

	internal static void Reset()
	{
		s_buttons = null;
		EtceteraAndroidManager.alertButtonClickedEvent = null;
	}
}

public static class EtceteraAndroidManager
{
	public static Action<string> alertButtonClickedEvent;

	internal static void Clicked(string _label)
	{
		if (alertButtonClickedEvent != null)
			alertButtonClickedEvent(_label);
	}
}

public static class IABAndroid
{
	internal static string s_answer = "failed";
	internal static Queue<string> s_requests = new Queue<string>();

	public static void init(string _publicKey) { Engine.Print("billing: init"); }
	public static void startCheckBillingAvailableRequest() { s_requests.Enqueue(null); }

	public static void purchaseProduct(string _productId)
	{
		Engine.Print("billing: purchase " + _productId);
		s_requests.Enqueue(_productId);
	}

	internal static void Reset()
	{
		s_answer = "failed";
		s_requests.Clear();
	}
}

public class IABAndroidManager : MonoBehaviour
{
	public static event Action<bool> billingSupportedEvent;
	public static event Action<string> purchaseSucceededEvent;
	public static event Action<string> purchaseCancelledEvent;
	public static event Action<string> purchaseRefundedEvent;
	public static event Action<string> purchaseFailedEvent;

	// Answers one request a frame: the billing check says yes, a purchase gets the set answer.
	void Update()
	{
		if (IABAndroid.s_requests.Count == 0)
			return;
		string product = IABAndroid.s_requests.Dequeue();
		if (product == null)
		{
			if (billingSupportedEvent != null) billingSupportedEvent(true);
			return;
		}
		Engine.Print(string.Format("billing: {0} {1}", product, IABAndroid.s_answer));
		Action<string> answer = IABAndroid.s_answer == "succeeded" ? purchaseSucceededEvent : IABAndroid.s_answer == "cancelled" ? purchaseCancelledEvent
			: IABAndroid.s_answer == "refunded" ? purchaseRefundedEvent : purchaseFailedEvent;
		if (answer != null) answer(product);
	}
}

// Receives the plug-in's messages on the device; here the manager raises the events itself.
public class IABAndroidEventListener : MonoBehaviour { }

public static class FlurryAndroid
{
	public static void logEvent(string _eventName) { Engine.Print("analytics: " + _eventName); }
	public static void onEndSession() { Engine.Print("analytics: session ended"); }
}

public static class AdMobAndroid
{
	public static void hideBanner(bool _hide) { Engine.Print("ads: banner hidden " + _hide); }
}

public static class TapjoyAndroid
{
	public static void getTapPoints() { Engine.Print("offers: tap points asked"); }
}
