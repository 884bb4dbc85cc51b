// Stand-in for the Facebook sign-in and posting plugin. login signs in the user that the setting
// FACEBOOK_USER=ID:NAME names, with the friends of FACEBOOK_FRIENDS=ID:NAME,ID:NAME, and hands the
// options screen what the plugin's callbacks would: the user's id and name, then the friends table
// for SendFriendRequest. With no FACEBOOK_USER nobody signs in, and the options screen gets the failure
// callback. init starts with nobody signed in. A post is logged, then answered as a success.
using System;
using System.Collections;
using UnityEngine;

public static class FacebookBinding {
	static bool loggedIn;

	public static void init(string appId) {
		loggedIn = false;
		Debug.Log("Facebook init " + appId);
	}

	public static void login() {
		OptionScript screen = (OptionScript)UnityEngine.Object.FindObjectOfType(typeof(OptionScript));
		string user = Environment.GetEnvironmentVariable("FACEBOOK_USER");
		if (string.IsNullOrEmpty(user)) {
			Debug.Log("Facebook login: nobody signed in");
			screen.SendMessage("ErrorPopupCall", "nobody signed in to Facebook");
			return;
		}
		loggedIn = true;
		string[] me = Account(user);
		Debug.Log("Facebook login: " + user);
		screen.SendMessage("SetFBUserID", me[0]);
		screen.SendMessage("SetFBUserName", me[1]);
		string[] friends = (Environment.GetEnvironmentVariable("FACEBOOK_FRIENDS") ?? "").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
		Hashtable table = new Hashtable();
		table["count"] = friends.Length;
		for (int i = 0; i < friends.Length; i++) {
			string[] friend = Account(friends[i]);
			table["id" + (i + 1)] = friend[0];
			table["name" + (i + 1)] = friend[1];
		}
		screen.SendMessage("SendFriendRequest", table);
	}

	// "ID:NAME" as id and name; an id alone is its own name.
	static string[] Account(string entry) {
		string[] parts = entry.Split(new char[] { ':' }, 2);
		return new string[] { parts[0], parts.Length > 1 ? parts[1] : parts[0] };
	}

	public static bool isLoggedIn() {
		return loggedIn;
	}

	public static void postMessageWithLinkAndLinkToImage(string message, string link, string linkName, string linkToImage, string caption) {
		Debug.Log("Facebook post: " + linkName);
		OptionScript screen = (OptionScript)UnityEngine.Object.FindObjectOfType(typeof(OptionScript));
		screen.StartCoroutine(Answer(screen));
	}

	static IEnumerator Answer(OptionScript screen) {
		yield return new WaitForSeconds(1.0f);
		screen.SendMessage("FaceBookSendSuccessPopupCall");
	}
}
