/*
 * Runs a game menu screen drawn with Unity's immediate-mode GUI. On it the player picks a theme
 * and a character, buys locked ones and extra item slots with carrots, and drags shop items into
 * slots. OnGUI draws a centred 480x320 group each GUI event and calls ThemeUpdate, CharacterUpdate
 * and ShopUpdate; ShopUpdate then runs ItemTextUpdate and ItemDragUpdate. Theme, character and
 * slot purchases first open a popup; the underscore methods match the names registered with
 * Messenger in Start. Ownership, slots and the carrot balance live in the static Config, and each
 * change is followed by SaveConfig.
 */
using UnityEngine;
using System.Collections;

public class GameMenuScript : MonoBehaviour {
	
	public AudioClip itemBuySound;
	public AudioClip buyCancelSound;
	public AudioClip buttonClik;
	public AudioClip buySuccess;
	
	Vector2 shopScrollPosition = Vector2.zero;
	
	/// <summary>
	/// While this popup is enabled, OnGUI sets GUI.enabled to false, so the menu's controls stop
	/// responding.
	/// </summary>
	Behaviour popupBehaviour;
	
	/// <summary>
	/// While this component is enabled, OnGUI draws only the background and returns, and
	/// _UpdateCarrot skips the count animation.
	/// </summary>
	IAPScript iapScript;
	
	public ShopThemeClass[] shopThemeList = null;
	public ShopCharacterClass[] shopCharacterList = null;
	public ShopItemClass[] shopItemList = null;
	public Texture2D[] itemTexture = null;
	public Texture2D[] themeTexture = null;
	public Texture2D[] characterTexture = null;
	public Texture2D[] fadeTextures = null;
	public Texture2D lockTexture;
	public Texture2D carrotTexture;
	public Texture2D itemExitTexture;
	public Texture2D itemSelectTexture;
	public Texture2D dragHereTexture;
	
	/// <summary>
	/// The carrot count shown on screen. It equals Config.carrotCount except while UpdateCarrot is
	/// animating toward it.
	/// </summary>
	public int myCarrotCount= 0;
	/// <summary>
	/// Index of the first of the four shop items on screen. Paging moves it by 4 and clamps it to
	/// shopItemList.Length - 4, so the list needs at least four entries.
	/// </summary>
	int itemSlotCurIdx = 0;
	
	int themeSlotCurIdx = 0;
	int characterSlotCurIdx = 0;
	
	/// <summary>
	/// Slot picked by a lock button in ShopUpdate. _SlotActive reads it after the player confirms.
	/// </summary>
	int activeSlotIdx = 0;

	
	/// <summary>
	/// Position 0 to 3 within the four visible items, or -1 when none is selected. oldItemSelectIdx
	/// detects a change so the text scroll can restart.
	/// </summary>
	int itemSelectIdx = -1;
	int oldItemSelectIdx = -1;
	
	/// <summary>
	/// How long Fire1 has been held. The dragged icon appears only after 0.2 seconds.
	/// </summary>
	float buttonPushTime = 0.0f;
	/// <summary>
	/// Absolute index into shopItemList of the pressed item. Unlike itemSelectIdx, it is not
	/// relative to the page.
	/// </summary>
	int curSelectedItemIdx = 0;
	
	/// <summary>
	/// Set when a shop item is pressed and cleared on mouse release. While set, empty slots show
	/// the drag target and a release can buy.
	/// </summary>
	bool itemPushed = false;
	
	/// <summary>
	/// Rects of the enabled slots in group coordinates. ShopUpdate fills them and ItemDragUpdate
	/// hit-tests against them. Start allocates 5, so Config.slot must not be longer.
	/// </summary>
	public Rect[] slotRect = null;
	
	public GUIStyle GuiStyleBg;
	public GUIStyle GuiStyleGameMenuBG;
	public GUIStyle GuiStyleBackButton;
	public GUIStyle GuiStyleStartButton;
	public GUIStyle GuiStyleBuyCarrotButton;
	public GUIStyle GuiStyleLeftButton;
	public GUIStyle GuiStyleRightButton;
	public GUIStyle GuiStyleItemSlot;
	public GUIStyle GuiStyleLock;
	public GUIStyle GuiStyleLock_Character;
	public GUIStyle GuiStyleShopMyCarrotText;
	public GUIStyle GuiStyleShopCostText;
	public GUIStyle GuiStyleShopCostTextShadow;
	public GUIStyle GuiStyleDragItem;
	public GUIStyle GuiStyleItemText;
	
	/// <summary>
	/// These three drive the count-up animation: a flag, the start value and the lerp parameter.
	/// </summary>
	bool updateCarrot = false;
	int oldMyCarrotCount = 0;
	float updateCarrotTime= 0;
	
	float buySuccessTime= 0;
	
	/// <summary>
	/// OnGUI centres the group with the literals 240 and 160, which are half of these values.
	/// </summary>
	int gameMenuWidth = 480;
	int gameMenuHeight = 320;
	
	public float textChangeTime = 0.0f;
	
	// Use this for initialization
	
	public virtual IEnumerator Start() {
		// OnGUI can run before the 0.1 second wait ends, drawing with the default indices until
		// the saved theme, character and carrot count are read.
		popupBehaviour = (Behaviour)FindObjectOfType(typeof(PopUpScript));
		
		iapScript = (IAPScript)GetComponent(typeof(IAPScript));
		
		Messenger.instance.Listen("ThemeBuy", this);
		Messenger.instance.Listen("CharacterBuy", this);
		Messenger.instance.Listen("SlotActive", this);
		Messenger.instance.Listen("OpenIAP", this);
		Messenger.instance.Listen("UpdateCarrot", this);
		
		// Allocated before the yield, so ShopUpdate can store rects even on the earliest frames.
		slotRect = new Rect[5];
		yield return new WaitForSeconds(0.1f);
		
		themeSlotCurIdx  = GameGlobal.curThemaIdx;
		characterSlotCurIdx  = GameGlobal.curCharacterIdx;
		myCarrotCount = Config.carrotCount;
		
		// A left padding equal to the 315-pixel label width starts the item text at the label's
		// right edge.
		GuiStyleItemText.padding.left = 315;
	}
	
	/// <summary>
	/// If carrots suffice, the cost is deducted, the theme marked owned and the config saved.
	/// Otherwise, after 0.2 seconds, the cancel sound plays and a not-enough-carrots popup opens.
	/// The index used is whichever theme is on screen when this runs.
	/// </summary>
	public virtual IEnumerator _ThemeBuy() {
		if(Config.carrotCount >= shopThemeList[themeSlotCurIdx].cost) {
			audio.PlayOneShot(itemBuySound);
			Config.carrotCount -= shopThemeList[themeSlotCurIdx].cost;
			myCarrotCount = Config.carrotCount;
			
			Config.themeSlot[themeSlotCurIdx] = true;
			SaveConfig();
		}
		else {
			
			yield return new WaitForSeconds(0.2f);
			
			audio.PlayOneShot(buyCancelSound);
			
			new MessageSetPopup("GAMEMENU_NEED_CARROT", "");
		}
	}
	public virtual IEnumerator _CharacterBuy() {
		if(Config.carrotCount >= shopCharacterList[characterSlotCurIdx].cost) {
			
			audio.PlayOneShot(itemBuySound);
			Config.carrotCount -= shopCharacterList[characterSlotCurIdx].cost;
			myCarrotCount = Config.carrotCount;
			
			Config.characterSlot[characterSlotCurIdx] = true;
			SaveConfig();
		}
		else {
			
			yield return new WaitForSeconds(0.2f);
			
			audio.PlayOneShot(buyCancelSound);
			
			new MessageSetPopup("GAMEMENU_NEED_CARROT", "");
		}
	}
	
	/// <summary>
	/// Fixed slot price of 3900, the same figure shown in the popup opened by ShopUpdate.
	/// </summary>
	public virtual IEnumerator _SlotActive() {
		if(Config.carrotCount >= 3900) {
			
			audio.PlayOneShot(itemBuySound);
			Config.carrotCount -= 3900;
			myCarrotCount = Config.carrotCount;
			
			// The bought slot becomes enabled and empty, ready to take a dragged item.
			Config.slot[activeSlotIdx].enable = true;
			Config.slot[activeSlotIdx].type = ShopItemType.None;
			Config.slot[activeSlotIdx].count = 0;
			SaveConfig();
		}
		else {
			yield return new WaitForSeconds(0.2f);
			
			audio.PlayOneShot(buyCancelSound);
			
			new MessageSetPopup("GAMEMENU_NEED_CARROT", "");
		}
	}
	
	public virtual void _OpenIAP() {
		SetEnableIAP();
	}
	
	/// <summary>
	/// When the IAP screen is hidden, the count animates from the shown value to the new balance;
	/// otherwise it jumps straight there.
	/// </summary>
	public virtual void _UpdateCarrot(MessageUpdateCarrot msg) {
		if(!iapScript.enabled) {
			updateCarrotTime = 0;
			oldMyCarrotCount = myCarrotCount;
			updateCarrot = true;
		}
		else myCarrotCount = Config.carrotCount;
	}
	
	public virtual void SetEnableIAP() {
		iapScript.enabled = true;
	}
	
	public virtual void OnGUI () {
		GUI.depth = 1;
		GUI.BeginGroup(new Rect(Screen.width / 2 - 240, Screen.height / 2 - 160 , gameMenuWidth, gameMenuHeight));
		GUI.Box(new Rect(0, 0, gameMenuWidth, gameMenuHeight), "", GuiStyleBg);
		
		// EndGroup is called before returning so BeginGroup and EndGroup stay paired. This exit
		// comes before GUI.enabled is changed, so nothing needs restoring.
		if(iapScript.enabled) {
			GUI.EndGroup();
			return;
		}
		
		GUI.Box(new Rect(0, 0, gameMenuWidth, gameMenuHeight), "", GuiStyleGameMenuBG);
		if(popupBehaviour.enabled) GUI.enabled = false;
		
		// OnGUI runs several times a frame and GetKeyDown stays true for the whole frame.
		// ResetInputAxes keeps escape from starting BackProcess more than once.
		if(GUI.Button(new Rect(gameMenuWidth-54, 4, 43, 43), "", GuiStyleBackButton)
		   || (Input.GetKeyDown("escape"))) {
			
			Input.ResetInputAxes();
			audio.PlayOneShot(buttonClik);
			
			StartCoroutine (BackProcess());
		}
		
		// Both the theme and the character must be owned before GameGlobal is written and the
		// scene change starts.
		if(GUI.Button(new Rect(gameMenuWidth * 0.5f - 162, gameMenuHeight-42, 324, 38), "", GuiStyleStartButton)) {
			audio.PlayOneShot(buttonClik);
			
			if(!Config.themeSlot[themeSlotCurIdx]) new MessageSetPopup("GAMEMENU_THEME_INVALID", "");
			else if(!Config.characterSlot[characterSlotCurIdx]) new MessageSetPopup("GAMEMENU_CHARACTER_INVALID", "");
			else {
				GameGlobal.curThemaIdx = themeSlotCurIdx;
				GameGlobal.curCharacterIdx = characterSlotCurIdx;
				
				StartCoroutine (StartProcess());
			}
		}
		
		GUI.Label(new Rect(35, 243, 280, 25), myCarrotCount.ToString(), GuiStyleShopMyCarrotText);
		
		ThemeUpdate();
		CharacterUpdate();
		ShopUpdate();
		
		// Run only on Repaint, so the animation advances once per frame and not once per GUI
		// event.
		if(updateCarrot && Event.current.type == EventType.Repaint) UpdateCarrot();
		
		GUI.EndGroup();
		GUI.enabled = true;
	}
	
	/// <summary>
	/// The lerp parameter grows by 0.5 per second, so the count reaches its target in 2 seconds.
	/// For example, going from 100 to 1100, after 1 second t is 0.5 and the count is 600.
	/// Mathf.Lerp clamps t at 1, so the equality check ends the animation. A tick sound plays every
	/// 0.16 seconds meanwhile.
	/// </summary>
	public virtual void UpdateCarrot() {
		updateCarrotTime += Time.deltaTime * 0.5f;
		
		buySuccessTime += Time.deltaTime;
		if(buySuccessTime > 0.16f) {
			buySuccessTime = 0;
			audio.PlayOneShot(buySuccess);
		}
		
		myCarrotCount =(int)Mathf.Lerp(oldMyCarrotCount, Config.carrotCount, updateCarrotTime);
		if(myCarrotCount == Config.carrotCount) updateCarrot = false;
	}
	
	public virtual void ThemeUpdate() {
		// The texture is picked by the entry's themeType, not by the list index. Cycling wraps on
		// themeTexture.Length, so shopThemeList and Config.themeSlot need at least that many
		// entries.
		GUI.Label(new Rect(gameMenuWidth-153, 48, 151, 112), themeTexture[(int)shopThemeList[themeSlotCurIdx].themeType], GuiStyleItemSlot);
		if(!Config.themeSlot[themeSlotCurIdx]) {
			GUI.Label(new Rect(gameMenuWidth-107, 137, 15, 17), carrotTexture, GuiStyleItemSlot);
			
			string cost = null;
			
			if(shopThemeList[themeSlotCurIdx].cost <= 0) cost = "FREE";
			else cost = shopThemeList[themeSlotCurIdx].cost.ToString();
			
			// Two shadow copies offset one pixel either way sit under the main cost text.
			GUI.Label(new Rect(gameMenuWidth-97, 141, 50, 30), cost, GuiStyleShopCostTextShadow);
			GUI.Label(new Rect(gameMenuWidth-95, 143, 50, 30), cost, GuiStyleShopCostTextShadow);
			GUI.Label(new Rect(gameMenuWidth-96, 142, 50, 30), cost, GuiStyleShopCostText);
			
			if(GUI.Button(new Rect(gameMenuWidth-105, 85, 62, 45), lockTexture, GuiStyleLock)) {
				audio.PlayOneShot(itemBuySound);
				
				// Nothing is bought here; the popup carries the cost text, and _ThemeBuy does the
				// purchase.
				new MessageSetPopup("GAMEMENU_THEME_ANSWER", cost);
			}
		}
		
		if(GUI.Button(new Rect(gameMenuWidth-145, 85, 37, 48), "", GuiStyleLeftButton)) {
			audio.PlayOneShot(buttonClik);
			
			themeSlotCurIdx--;
			if(themeSlotCurIdx < 0) themeSlotCurIdx = themeTexture.Length - 1;
		}
		
		if(GUI.Button(new Rect(gameMenuWidth-41, 85, 37, 48), "", GuiStyleRightButton)) {
			audio.PlayOneShot(buttonClik);
			
			themeSlotCurIdx++;
			if(themeSlotCurIdx >= themeTexture.Length) themeSlotCurIdx = 0;
		}
	}
	
	public virtual void CharacterUpdate() {
		// As with themes, the image comes from characterType, and cycling wraps on
		// characterTexture.Length.
		GUI.Label(new Rect(gameMenuWidth-106, 191, 61, 67), characterTexture[(int)shopCharacterList[characterSlotCurIdx].characterType], GuiStyleItemSlot);
		if(!Config.characterSlot[characterSlotCurIdx]) {
			GUI.Label(new Rect(gameMenuWidth-107, 249, 15, 17), carrotTexture, GuiStyleItemSlot);
			
			string cost = null;
			
			if(shopCharacterList[characterSlotCurIdx].cost <= 0) cost = "FREE";
			else cost = shopCharacterList[characterSlotCurIdx].cost.ToString();
			
			GUI.Label(new Rect(gameMenuWidth-97, 253, 50, 30), cost, GuiStyleShopCostTextShadow);
			GUI.Label(new Rect(gameMenuWidth-95, 255, 50, 30), cost, GuiStyleShopCostTextShadow);
			GUI.Label(new Rect(gameMenuWidth-96, 254, 50, 30), cost, GuiStyleShopCostText);
			
			if(GUI.Button(new Rect(gameMenuWidth-104, 189, 63, 60), lockTexture, GuiStyleLock_Character)) {
				audio.PlayOneShot(itemBuySound);
				
				new MessageSetPopup("GAMEMENU_CHARACTER_ANSWER", cost);
			}
		}
		
		if(GUI.Button(new Rect(gameMenuWidth-148, 200, 37, 48), "", GuiStyleLeftButton)) {
			audio.PlayOneShot(buttonClik);
			
			characterSlotCurIdx--;
			if(characterSlotCurIdx < 0) characterSlotCurIdx = characterTexture.Length - 1;
		}
		
		if(GUI.Button(new Rect(gameMenuWidth-41, 200, 37, 48), "", GuiStyleRightButton)) {
			audio.PlayOneShot(buttonClik);
			
			characterSlotCurIdx++;
			if(characterSlotCurIdx >= characterTexture.Length) characterSlotCurIdx = 0;
		}
	}
	
	public virtual void ShopUpdate() {
		
		// Slots are laid out 61 pixels apart from x = 18, so slot 2 sits at x = 140.
		for(int i=0; i< Config.slot.Length; i++) {
			if(Config.slot[i].enable) {
				
				slotRect[i] = new Rect(18+i*61, 78, 41, 41);
				
				if(Config.slot[i].type != ShopItemType.None) {
					int typeIdx = (int)Config.slot[i].type;
					GUI.Label(slotRect[i], itemTexture[typeIdx], GuiStyleItemSlot);
					
					// Removing an item refunds the cost of every shopItemList entry with that type
					// and empties the slot. Later repeat events in the same hold see the slot as
					// empty, so no second refund follows.
					if(GUI.RepeatButton(new Rect(43+i*61, 68, 23, 23), itemExitTexture, GuiStyleItemSlot)) {
						
						for(int j=0; j< shopItemList.Length; j++) {
							if(shopItemList[j].type == Config.slot[i].type) {
								Config.carrotCount += shopItemList[j].cost;
								myCarrotCount = Config.carrotCount;
							}
						}
						Config.slot[i].type = ShopItemType.None;
						
						audio.PlayOneShot(buyCancelSound);
						SaveConfig();
					}
				}
				else if(itemPushed) GUI.Label(slotRect[i], dragHereTexture, GuiStyleItemSlot);
			}
			else {
				// A locked slot remembers its index in activeSlotIdx, and the popup shows the 3900
				// price.
				if(GUI.Button(new Rect(17+i*61, 78, 41, 41), lockTexture, GuiStyleLock)) {
					audio.PlayOneShot(itemBuySound);
					
					activeSlotIdx = i;
					
					new MessageSetPopup("GAMEMENU_BUY_SLOT", "3900");
				}
			}
		}
		
		// Moves the highlight frame over the selected one of the four visible items.
		switch(itemSelectIdx) {
		case 0:
			GUI.Label(new Rect(49, 123, 51, 51), itemSelectTexture, GuiStyleItemSlot);
			break;
		case 1:
			GUI.Label(new Rect(109, 123, 51, 51), itemSelectTexture, GuiStyleItemSlot);
			break;
		case 2:
			GUI.Label(new Rect(168, 123, 51, 51), itemSelectTexture, GuiStyleItemSlot);
			break;
		case 3:
			GUI.Label(new Rect(228, 123, 51, 51), itemSelectTexture, GuiStyleItemSlot);
			break;
		}
		
		// RepeatButton reports true while held, which starts the drag. Each of the four reads up
		// to itemSlotCurIdx + 3.
		if(GUI.RepeatButton(new Rect(54, 128, 41, 41), itemTexture[(int)shopItemList[itemSlotCurIdx].type], GuiStyleItemSlot)) {
			SelectItem(0);
			
			curSelectedItemIdx = itemSlotCurIdx;
			
			itemPushed = true;
		}
		GUI.Label(new Rect(42, 171, 15, 17), carrotTexture, GuiStyleItemSlot);
		GUI.Label(new Rect(50, 177, 50, 30), shopItemList[itemSlotCurIdx].cost.ToString(), GuiStyleShopCostTextShadow);
		GUI.Label(new Rect(49, 176, 50, 30), shopItemList[itemSlotCurIdx].cost.ToString(), GuiStyleShopCostText);
		
		if(GUI.RepeatButton(new Rect(114, 128, 41, 41), itemTexture[(int)shopItemList[itemSlotCurIdx+1].type], GuiStyleItemSlot)) {
			SelectItem(1);
			
			curSelectedItemIdx = itemSlotCurIdx+1;
			
			itemPushed = true;
		}
		GUI.Label(new Rect(102, 171, 15, 17), carrotTexture, GuiStyleItemSlot);
		GUI.Label(new Rect(110, 177, 50, 30), shopItemList[itemSlotCurIdx+1].cost.ToString(), GuiStyleShopCostTextShadow);
		GUI.Label(new Rect(109, 176, 50, 30), shopItemList[itemSlotCurIdx+1].cost.ToString(), GuiStyleShopCostText);
		
		if(GUI.RepeatButton(new Rect(173, 128, 41, 41), itemTexture[(int)shopItemList[itemSlotCurIdx+2].type], GuiStyleItemSlot)) {
			SelectItem(2);
			
			curSelectedItemIdx = itemSlotCurIdx+2;
			
			itemPushed = true;
		}
		GUI.Label(new Rect(162, 171, 15, 17), carrotTexture, GuiStyleItemSlot);
		GUI.Label(new Rect(170, 177, 50, 30), shopItemList[itemSlotCurIdx+2].cost.ToString(), GuiStyleShopCostTextShadow);
		GUI.Label(new Rect(169, 176, 50, 30), shopItemList[itemSlotCurIdx+2].cost.ToString(), GuiStyleShopCostText);
		
		if(GUI.RepeatButton(new Rect(233, 128, 41, 41), itemTexture[(int)shopItemList[itemSlotCurIdx+3].type], GuiStyleItemSlot)) {
			SelectItem(3);
			
			curSelectedItemIdx = itemSlotCurIdx+3;
			
			itemPushed = true;
		}
		GUI.Label(new Rect(222, 171, 15, 17), carrotTexture, GuiStyleItemSlot);
		GUI.Label(new Rect(230, 177, 50, 30), shopItemList[itemSlotCurIdx+3].cost.ToString(), GuiStyleShopCostTextShadow);
		GUI.Label(new Rect(229, 176, 50, 30), shopItemList[itemSlotCurIdx+3].cost.ToString(), GuiStyleShopCostText);
		
		// Paging left: from 0 it wraps to the last page; otherwise it steps back 4, clamped at 0.
		// With 10 items: 0 goes to 6, 6 to 2, and 2 to -2, which clamps to 0.
		if(GUI.Button(new Rect(5, 138, 37, 48), "", GuiStyleLeftButton)) {
			audio.PlayOneShot(buttonClik);
			
			itemSelectIdx = -1;
			GuiStyleItemText.padding.left = 315;
			
			if(itemSlotCurIdx == 0) itemSlotCurIdx = shopItemList.Length - 4;
			else itemSlotCurIdx-=4;
			if(itemSlotCurIdx < 0) itemSlotCurIdx = 0;
		}
		
		// Paging right: from the last page it wraps to 0; otherwise it steps 4, clamped at Length
		// - 4. With 10 items: 0 goes to 4, then 4 to 8, which clamps to 6, then 6 wraps to 0.
		if(GUI.Button(new Rect(gameMenuWidth-195, 138, 37, 48), "", GuiStyleRightButton)) {
			audio.PlayOneShot(buttonClik);
			
			itemSelectIdx = -1;
			GuiStyleItemText.padding.left = 315;
			
			if(itemSlotCurIdx == shopItemList.Length - 4) itemSlotCurIdx = 0;
			else itemSlotCurIdx+=4;
			
			if(itemSlotCurIdx > (shopItemList.Length-4)) itemSlotCurIdx = shopItemList.Length-4;
		}
		
		ItemTextUpdate();
		ItemDragUpdate();
	}
	
	public virtual void ItemTextUpdate() {
		
		if(itemSelectIdx >= 0) {
			// Text over 36 characters scrolls left at 40 pixels per second, from padding 315 down
			// to the entry's paddingValue, then starts again. Shorter text is centred with no
			// padding.
			if(shopItemList[itemSlotCurIdx+itemSelectIdx].itemText.Length > 36) {
				GuiStyleItemText.alignment = TextAnchor.UpperLeft;
				if(Event.current.type == EventType.Repaint) textChangeTime += Time.deltaTime * 40;
				
				GuiStyleItemText.padding = new RectOffset((int)(315-textChangeTime), 0, 0, 0);
				
				if(GuiStyleItemText.padding.left <= shopItemList[itemSlotCurIdx+itemSelectIdx].paddingValue) textChangeTime = 0;
			}
			else {
				GuiStyleItemText.padding.left = 0;
				GuiStyleItemText.alignment = TextAnchor.UpperCenter;
			}
			GUI.Label(new Rect(10, 194, 315, 15), shopItemList[itemSlotCurIdx+itemSelectIdx].itemText, GuiStyleItemText);
		}
		
		// A new selection restarts the scroll from the right edge.
		if(oldItemSelectIdx != itemSelectIdx) {
			textChangeTime = 0;
			oldItemSelectIdx = itemSelectIdx;
		}
	}
	
	public virtual void ItemDragUpdate() {
		
		// Holding Fire1 shorter than 0.2 seconds returns early, so a quick tap never shows the
		// drag icon.
		if (Input.GetButton ("Fire1")) {
			if(Event.current.type == EventType.Repaint) buttonPushTime += Time.deltaTime;
			
			if(buttonPushTime < 0.2f) return;
			
			// Mouse y is flipped to GUI space. Using 220 and 140 instead of the group offsets 240
			// and 160 shifts the 41-pixel icon 20 pixels up and left, roughly centring it on the
			// cursor.
			if(itemPushed) GUI.Label(new Rect(Input.mousePosition.x - (Screen.width/2 - 220), 
			                                 Screen.height - Input.mousePosition.y - (Screen.height/2-140) , 41, 41), 
			                         itemTexture[(int)shopItemList[curSelectedItemIdx].type], GuiStyleDragItem);
		}
		
		// On release, each enabled empty slot's rect is moved back to screen space by the group
		// offset and tested against the cursor.
		if (Input.GetButtonUp ("Fire1")) {
			buttonPushTime = 0;
			
			if(itemPushed) {
				for(int i=0; i<Config.slot.Length; i++) {
					if(Config.slot[i].enable && (Config.slot[i].type == ShopItemType.None)) {
						
						Rect temp = slotRect[i];
						temp.x +=  Screen.width/2 - 240;
						temp.y += Screen.height/2 - 160;
						
						if(temp.Contains(new Vector3(Input.mousePosition.x, Screen.height - Input.mousePosition.y, Input.mousePosition.z))) {                      
							BuyItem(curSelectedItemIdx, i);
						}
					}
				}
			}
			// Cleared on every release, whether or not a slot was hit.
			itemPushed = false;
		}
	}
	
	/// <summary>
	/// Fades the camera out and waits half a second before loading the main menu scene.
	/// </summary>
	public virtual IEnumerator BackProcess() {
		
		Camera.main.SendMessage("FadeOut");
		yield return new WaitForSeconds(0.5f);
		Application.LoadLevel("MainMenuScene");
	}
	
	public virtual IEnumerator StartProcess() {
		
		Camera.main.SendMessage("FadeOut");
		yield return new WaitForSeconds(0.5f);
		
		// Theme 0 goes through the intro unless it is skipped; other themes go through the
		// tutorial on the first run. fadeTextures[0] goes with intro or tutorial, fadeTextures[1]
		// with the game scene.
		if(GameGlobal.curThemaIdx == 0) {
			
			if(Config.introSkip) {
				Camera.main.SendMessage("SetTexture", fadeTextures[1]);
				Application.LoadLevel("GameScene");
			}
			else {
				Camera.main.SendMessage("SetTexture", fadeTextures[0]);
				Application.LoadLevel("IntroScene");
			}
		}
		else {
			if(Config.firstRun) {
				Camera.main.SendMessage("SetTexture", fadeTextures[0]);
				Application.LoadLevel("TutorialScene");
			}
			else {
				Camera.main.SendMessage("SetTexture", fadeTextures[1]);
				Application.LoadLevel("GameScene");
			}
		}
	}
	
	
	public virtual void SelectItem(int idx) {
		itemSelectIdx = idx;
	}
	
	/// <summary>
	/// Fails if any enabled slot already holds this item type, so one type occupies at most one
	/// slot. Otherwise it needs the target slot enabled and empty and enough carrots. It returns
	/// true only when the item is placed and paid for.
	/// </summary>
	public virtual bool BuyItem(int idx, int slotIdx) {
		
		for(int i=0; i<Config.slot.Length; i++) {
			if(Config.slot[i].enable && Config.slot[i].type == shopItemList[idx].type) return false;
		}
		
		if(Config.slot[slotIdx].enable && Config.slot[slotIdx].type == ShopItemType.None) {
			if(Config.carrotCount >= shopItemList[idx].cost) {
				
				Config.slot[slotIdx].type = shopItemList[idx].type;
				Config.slot[slotIdx].count = shopItemList[idx].count;
				
				audio.PlayOneShot(itemBuySound);
				
				Config.carrotCount -= shopItemList[idx].cost;
				myCarrotCount = Config.carrotCount;
				SaveConfig();
				
				return true;
			}
			else {
				
				audio.PlayOneShot(buyCancelSound);
				new MessageSetPopup("GAMEMENU_NEED_CARROT", "");
				
				return false;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Each change to Config in this class is followed by this call.
	/// </summary>
	public virtual void SaveConfig() {
		new MessageSaveConfig();
	}
}
