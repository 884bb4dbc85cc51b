/*
 * Awake listens on "twitter" and hides the screen. _PostTwitter builds the tweet and enables the
 * script so that OnGUI draws the screen. Send logs the tweet, hides the screen and asks the
 * OptionScript found in the scene for its success popup. Cancel only hides the screen.
 */
using UnityEngine;

/// <summary>
/// The tweet screen, enabled while it is up. Posting is a plain stand-in: the tweet goes to the log.
/// </summary>
[System.Serializable]
public class TwitterScript : MonoBehaviour {
	public AudioClip buttonClick;
	public GUIStyle GuiStyleTwitterBG;
	public GUIStyle GuiStyleTweetText;
	public GUIStyle GuiStyleSendButton;
	public GUIStyle GuiStyleCancelButton;
	string tweet;

	public virtual void Awake() {
		Messenger.instance.Listen("twitter", this);
		enabled = false;
	}

	public virtual void _PostTwitter() {
		// Uses the higher of the two scores: a web score of 1200 and a local best of 900 give
		// 1200.
		tweet = "I have just scored " + Mathf.Max(Config.webScoreInfo.score, Config.score.scoreArray[0]) + " points!";
		enabled = true;
	}

	public virtual void OnGUI() {
		GUI.BeginGroup(new Rect(Screen.width / 2 - 240, Screen.height / 2 - 160, 480, 320));
		GUI.Box(new Rect(0, 0, 480, 320), "", GuiStyleTwitterBG);
		GUI.Label(new Rect(40, 60, 400, 120), tweet, GuiStyleTweetText);
		if (GUI.Button(new Rect(80, 240, 120, 50), "Send", GuiStyleSendButton)) {
			audio.PlayOneShot(buttonClick);
			Debug.Log("Twitter post: " + tweet);
			enabled = false;
			((OptionScript)FindObjectOfType(typeof(OptionScript))).TwitterSendSuccessPopupCall();
		}
		if (GUI.Button(new Rect(280, 240, 120, 50), "Cancel", GuiStyleCancelButton)) {
			audio.PlayOneShot(buttonClick);
			enabled = false;
		}
		GUI.EndGroup();
	}
}
