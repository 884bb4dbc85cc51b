// Stand-in for the app-store billing plugin. It answers unpaid: after a store's round trip it calls
// the IAP screen's SetActiveBuyButton, as a store's failure callback would. Only a test's own call to
// AnswerPaidForTest makes it answer paid, through the screen's PurchaseSuccessful callback.
using System.Collections;
using UnityEngine;

public static class IAPBinding {
	static bool paid;

	public static void AnswerPaidForTest(bool value) {
		paid = value;
	}

	public static void buyItem(int idx) {
		Debug.Log("IAP buyItem " + idx + (paid ? ": paid" : ": not paid"));
		IAPScript screen = (IAPScript)Object.FindObjectOfType(typeof(IAPScript));
		screen.StartCoroutine(Answer(screen, idx));
	}

	static IEnumerator Answer(IAPScript screen, int idx) {
		yield return new WaitForSeconds(1.0f);
		screen.SendMessage(paid ? "PurchaseSuccessful" : "SetActiveBuyButton", idx.ToString());
	}
}
