/*
 * Awake registers with the Messenger on "popup" and disables the script, so OnGUI draws nothing
 * until _SetPopup runs. _SetPopup fills the text from the texts table, decides whether the popup
 * is a question and enables the script. Pressing any button plays the click and disables the
 * script again. Only Yes goes on to Answer, which raises the message that matches the popup's key.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One popup at a time, shown on MessageSetPopup; enabled while it is up. A question has Yes and No,
/// anything else OK. Yes sends what the question asked for.
/// </summary>
[System.Serializable]
public class PopUpScript : MonoBehaviour {
	public AudioClip buttonClick;
	public GUIStyle GuiStylePopupBG;
	public GUIStyle GuiStylePopupText;
	public GUIStyle GuiStyleYesButton;
	public GUIStyle GuiStyleNoButton;
	public GUIStyle GuiStyleOKButton;

	/// <summary>
	/// Format strings by key. A {0} is filled from the message's value, and texts without a
	/// placeholder simply ignore it.
	/// </summary>
	static readonly Dictionary<string, string> texts = new Dictionary<string, string> {
		{ "GAMEMENU_THEME_ANSWER", "Unlock this theme? Price: {0}" },
		{ "GAMEMENU_CHARACTER_ANSWER", "Unlock this character? Price: {0}" },
		{ "GAMEMENU_BUY_SLOT", "Open this item slot for {0} carrots?" },
		{ "GAMEMENU_NEED_CARROT", "Not enough carrots. Buy more carrots?" },
		{ "GAMEMENU_THEME_INVALID", "This theme is locked." },
		{ "GAMEMENU_CHARACTER_INVALID", "This character is locked." },
		{ "INTRO_SKIP", "Skip the intro from now on?" },
		{ "FACEBOOK_ANSWER_SEND", "Post your best score to Facebook?" },
		{ "FACEBOOK_SENDING", "Posting to Facebook..." },
		{ "FACEBOOK_SEND_SUCCESS", "Your score was posted to Facebook." },
		{ "TWITTER_SEND_SUCCESS", "Your score was posted to Twitter." },
		{ "ERROR", "Error: {0}" },
		{ "ANSWER_NETWORK_ENABLE", "The network is off. Turn it on and register your score?" },
		{ "ANSWER_NETWORK_ENABLE_WEBSERVER", "The network is off. Turn it on and open the web rank?" },
		{ "ANSWER_CREATE_ACCOUNT", "This device has no account. Create one on the web rank page?" },
		{ "SUCCESS_REGISTER_SCORE_WEB", "Your score was registered." },
		{ "FAIL_REGISTER_SCORE_WEB", "Could not register your score." },
	};

	string popupKey;
	string popupText;
	bool question;

	public virtual void Awake() {
		Messenger.instance.Listen("popup", this);
		enabled = false;
	}

	public virtual void _SetPopup(MessageSetPopup msg) {
		popupKey = msg.key;
		// A key missing from texts throws KeyNotFoundException here, before enabled is set, so no
		// popup appears.
		popupText = string.Format(texts[msg.key], msg.value);
		// For example, "FACEBOOK_ANSWER_SEND" contains "_ANSWER" and "ANSWER_CREATE_ACCOUNT"
		// starts with "ANSWER_". "ERROR" matches neither check, so it gets an OK button.
		question = msg.key.Contains("_ANSWER") || msg.key.StartsWith("ANSWER_") || msg.key == "GAMEMENU_BUY_SLOT"
			|| msg.key == "GAMEMENU_NEED_CARROT" || msg.key == "INTRO_SKIP";
		enabled = true;
	}

	public virtual void OnGUI() {
		// A depth of -1 draws this group in front of OnGUI code at the default depth 0.
		GUI.depth = -1;
		// A fixed 320 by 160 box centred on screen; the rects below are relative to it.
		GUI.BeginGroup(new Rect(Screen.width / 2 - 160, Screen.height / 2 - 80, 320, 160));
		GUI.Box(new Rect(0, 0, 320, 160), "", GuiStylePopupBG);
		GUI.Label(new Rect(20, 20, 280, 80), popupText, GuiStylePopupText);
		if (question) {
			if (GUI.Button(new Rect(40, 110, 100, 40), "Yes", GuiStyleYesButton)) {
				audio.PlayOneShot(buttonClick);
				// Disabled before Answer, so if handling the answer raises another popup, that
				// popup's enable is not undone.
				enabled = false;
				Answer(popupKey);
			}
			if (GUI.Button(new Rect(180, 110, 100, 40), "No", GuiStyleNoButton)) {
				audio.PlayOneShot(buttonClick);
				enabled = false;
			}
		}
		else if (GUI.Button(new Rect(110, 110, 100, 40), "OK", GuiStyleOKButton)) {
			audio.PlayOneShot(buttonClick);
			enabled = false;
		}
		GUI.EndGroup();
	}

	/// <summary>
	/// Keys with no case here, including every non-question key, do nothing.
	/// </summary>
	public virtual void Answer(string key) {
		switch (key) {
		case "GAMEMENU_THEME_ANSWER": new MessageThemeBuy(); break;
		case "GAMEMENU_CHARACTER_ANSWER": new MessageCharacterBuy(); break;
		case "GAMEMENU_BUY_SLOT": new MessageSlotActive(); break;
		case "GAMEMENU_NEED_CARROT": new MessageOpenIAP(); break;
		case "INTRO_SKIP":
			// introSkip is saved before DisableIntro is sent.
			Config.introSkip = true;
			new MessageSaveConfig();
			new MessageDisableIntro();
			break;
		case "FACEBOOK_ANSWER_SEND": new MessageSendFaceBook(); break;
		case "ANSWER_NETWORK_ENABLE":
			EnableNetwork();
			new MessageRegisterScore();
			break;
		case "ANSWER_NETWORK_ENABLE_WEBSERVER":
			EnableNetwork();
			new MessageOpenWebServer();
			break;
		case "ANSWER_CREATE_ACCOUNT": new MessageOpenWebServer(); break;
		}
	}

	/// <summary>
	/// Saves the enabled flag before announcing the change; each caller then sends the request that
	/// needed the network.
	/// </summary>
	void EnableNetwork() {
		Config.enableNetwork = true;
		new MessageSaveConfig();
		new MessageNetworkStateChange();
	}
}
