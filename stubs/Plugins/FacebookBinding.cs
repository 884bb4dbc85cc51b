// Stand-in for the Facebook sign-in and posting plugin: login signs nobody in, isLoggedIn is false
// unless a test's own call set it, and a post is recorded and reported to the log.
using System.Collections.Generic;
using UnityEngine;

public static class FacebookBinding {
	static bool loggedIn;
	public static readonly List<string> posts = new List<string>();

	public static void SetLoggedInForTest(bool value) {
		loggedIn = value;
	}

	public static void init(string appId) {
		Debug.Log("Facebook init " + appId);
	}

	public static void login() {
		Debug.Log("Facebook login: nobody signed in");
	}

	public static bool isLoggedIn() {
		return loggedIn;
	}

	public static void postMessageWithLinkAndLinkToImage(string message, string link, string linkName, string linkToImage, string caption) {
		posts.Add(linkName);
		Debug.Log("Facebook post: " + linkName);
	}
}
