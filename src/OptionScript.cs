/*
 * Runs an options overlay drawn with Unity's immediate-mode GUI, and each OnGUI pass draws one of
 * four panels chosen by optionIdx: sound settings, rankings, how-to-play pages or an item shop.
 * The overlay is opened by _OpenOption and hidden with SetEnable(false), which also constructs a
 * MessageCloseOption. Lasting state lives in the static Config (sound flags, carrots, item slots,
 * web score info), and the panels change it and then save it through messages. Network work runs
 * as coroutines: WebServerUpdate registers or opens the web ranking, and SendFriendRequest fills
 * the friend ranking that UpdateFBRank draws.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

[System.Serializable]
public class OptionScript : MonoBehaviour {
    public AudioClip    buttonClickSound;
    public AudioClip    itemBuySound;
    public AudioClip    buyCancelSound;
    /// <summary>
    /// Chooses the panel OnGUI draws: 0 sound, 1 ranking, 2 how-to-play, 3 shop. Any other value
    /// draws only the background box.
    /// </summary>
    public int          optionIdx               = 0;
    /// <summary>
    /// 0 shows the world-ranking view in RankProcess, and any other value shows the friend list.
    /// RankProcessInit resets it to 0 on every open.
    /// </summary>
    public int          recordIdx               = 0;
    /// <summary>
    /// WebServerUpdate mode 0 posts the score here and reads a comma-separated status reply into
    /// Config.webScoreInfo.
    /// </summary>
    private string      webServerRegisterRankURL= "http://games.example/html/member/info.php";
    /// <summary>
    /// Opened in the browser by mode 1, with the game name and Config.MACAddress appended as query
    /// parameters.
    /// </summary>
    private string      webServerDisplayRank    = "http://games.example/html/rank/rank.php";
    /// <summary>
    /// SendFriendRequest posts the player's id and web score here before it asks for friend scores.
    /// </summary>
    private string      fbRank_Register         = "http://games.example/html/FBRank/TouchFly_FBRank_insert.php";    
    /// <summary>
    /// Receives the friend ids and replies with a count followed by "&lt;br&gt;"-separated "id
    /// score" records.
    /// </summary>
    private string      fbRank_Friends          = "http://games.example/html/FBRank/TouchFly_FBRank_Friends.php";
    public  string      moreGameURL             = "http://games.example/";
    public  GUIStyle    GuiStyleScoreNumberFont;
    public  GUIStyle    GuiStyleScoreNumberSmallFont;
    public  GUIStyle    GuiStyleScoreNumberSmallFont_Center;
    public  GUIStyle    GuiStyleScoreNumberSmallFont_Right;
    public  GUIStyle    GuiStyleScoreNumberSmallFont_Left;
    public  GUIStyle    GuiStyleShopItemDescription;
    public  GUIStyle    GuiStyleShopItemName;
    public  GUIStyle    GuiStyleShopMyCarrotText;
    public  GUIStyle    GuiStyleTextFont;
    public  GUIStyle    GuiStyleFBTexture;
    public  GUIStyle    GuiStyleBg;
    public  GUIStyle    GuiStyleSoundBg;
    public  GUIStyle    GuiStyleRankBg;
    public  GUIStyle    GuiStyleHowtoBg;
    public  GUIStyle    GuiStyleRankBack;
    public  GUIStyle    GuiStyleRank_WorldTile;
    public  GUIStyle    GuiStyleClose;
    public  GUIStyle    GuiStyleSound_N;
    public  GUIStyle    GuiStyleRank_N;
    public  GUIStyle    GuiStyleMoreGames_N;
    public  GUIStyle    GuiStyleHowTo_N;
    public  GUIStyle    GuiStyleRank_Face;
    public  GUIStyle    GuiStyleRank_Twit;
    public  GUIStyle    GuiStyleRank_Mail;
    public  GUIStyle    GuiStyleRank_Web;
    public  GUIStyle    GuiStyleRank_World;
    public  GUIStyle    GuiStyleRank_Sync;
    public  GUIStyle    GuiStyleRank_FBShare;
    public  GUIStyle    GuiStyleRank_FBBg;
    public  GUIStyle    GuiStyleRank_FBBg_Me;
    public  GUIStyle    GuiStyleHowTo_Up;
    public  GUIStyle    GuiStyleHowTo_Down;
    public  GUIStyle    GuiStyleShop_BG;
    public  GUIStyle    GuiStyleShop_BuyButton;
    public  GUIStyle    GuiStyleShop_ItemToggle;
    public  GUIStyle    GuiStyleShop_CharaToggle;
    public  GUIStyle    GuiStyleShop_ThemeToggle;
    public  GUIStyle    GuiStyleShop_AddSlotButton;
    public  GUIStyle    GuiStyleShop_ItemListBG;
    public  GUIStyle    GuiStyleShop_ItemSlot;
    public  GUISkin     customSkin;
    public  Texture2D[] syncTextures;
    /// <summary>
    /// Set when the overlay is opened straight into ranking (1) or shop (3). Closing that panel
    /// then hides the whole overlay instead of going back to the sound panel, and clears the flag.
    /// </summary>
    bool                bOnlyShowRecord     = false;
    bool                bOnlyShowShop       = false;
    /// <summary>
    /// Counts RankProcess calls. When it passes 15 it resets, and the sync button swaps between
    /// syncTextures[0] and [1], so it blinks once every 16 calls.
    /// </summary>
    float               syncButtonTime      = 0;
    int                 syncButtonIdx       = 0;
    public  string      fbUserName;
    public  string      fbUserID;
    public  RankClass   rank;
    public  HowToPlayClass  howToPlay;
    Behaviour           twitterBehaviour;
    Behaviour           popupBehaviour;

    /// <summary>
    /// An id and name pair from the table handed to SendFriendRequest, searched by FindName.
    /// </summary>
    struct FBFriendAll {
        public string id;
        public string name;
    };

    FBFriendAll[]       fbFriendAll;

    /// <summary>
    /// fbRank, faceBookTextures and fbDownLoader are all sized to fbRecordsCount and share indexes,
    /// so the picture at i belongs to the sorted row at i.
    /// </summary>
    FBRankClass[] fbRank;
    Texture2D[] faceBookTextures;
    WWW[] fbDownLoader;

    Vector2 scrollPosition = Vector2.zero;
    /// <summary>
    /// Number of friend rows, including the player's own row that is added last. It stays 0 until a
    /// reply arrives, so UpdateFBRank draws nothing before that.
    /// </summary>
    int fbRecordsCount;
    /// <summary>
    /// Last drag delta, shared by the shop and friend-list touch scrolling.
    /// </summary>
    Vector2 touchDeltaPosition;

    /// <summary>
    /// Three tab flags for the shop. Only tab 0 (items) draws list rows, and each open selects it
    /// again.
    /// </summary>
    public bool[] ShopToggleIdx;
    public Texture2D shopSlotBG;
    public  Texture2D[]     shopItemTexture;
    public  ShopListClass[] shopItemList;
    Vector2 shopScrollPosition = Vector2.zero;
    /// <summary>
    /// showCarrotCount is the number on screen, and it moves toward targetCarrotCount while
    /// bUpdateCarrotCount is set. Config.carrotCount itself changes at once.
    /// </summary>
    int                     targetCarrotCount;
    int                     showCarrotCount;
    bool                    bUpdateCarrotCount;
    /// <summary>
    /// Per-slot pop-in scale from 0 to 1, indexed like Config.slot. A purchase restarts it at
    /// 0.001.
    /// </summary>
    float[]                 slotItemScale;
    

    public void Awake() {

    }
    
    // Use this for initialization
    public void Start () {
        // Registers this component with Messenger under "option".
        Messenger.instance.Listen("option", this);

        howToPlay.labelLifeTime = howToPlay.LabelShowTime;
        // OnGUI reads enabled on both behaviours found here on every call, so the scene must
        // contain a TwitterScript and a PopUpScript.
        twitterBehaviour = (Behaviour)FindObjectOfType(typeof(TwitterScript));
        popupBehaviour = (Behaviour)FindObjectOfType(typeof(PopUpScript));
        
        
        // Starts hidden, so OnGUI does not run, and this also constructs a MessageCloseOption at
        // startup.
        SetEnable(false);

        // Sized once, so the number of slots in Config.slot must not change after Start. New
        // entries are 0, so items already in slots grow in the first time the shop is drawn.
        slotItemScale = new float[Config.slot.Length];
        FacebookBinding.init("YOUR_FACEBOOK_APP_ID");
    }

    /// <summary>
    /// Handles the open message: it picks the panel, marks the direct-open modes, enables drawing
    /// and resets the rank view, shop tab and shown carrot count.
    /// </summary>
    public void _OpenOption(MessageOpenOption msg) {
        optionIdx = msg.idx;
        if (optionIdx == 1)
            bOnlyShowRecord = true;
        else if (optionIdx == 3)
            bOnlyShowShop = true;
        SetEnable(true);

        // Returns the ranking to the world view and scrolls the friend list to the top each time
        // the overlay opens.
        RankProcessInit();

        ShopToggleIdx[0] = true;
        ShopToggleIdx[1] = false;
        ShopToggleIdx[2] = false;
        
        // Sets the shown carrot count to the stored value, so the count does not animate from a
        // stale number left from the last session.
        showCarrotCount = Config.carrotCount;

    }
    
    /// <summary>
    /// Mode 0 posts the score to the ranking server and shows a popup with the result.
    /// </summary>
    public void _RegisterScore() {
        StartCoroutine(WebServerUpdate(0));
    }
    
    /// <summary>
    /// Mode 1 opens the web ranking page in the browser.
    /// </summary>
    public void _OpenWebServer() {
        StartCoroutine(WebServerUpdate(1));
    }

     public void _LoginFaceBook() {
        FacebookBinding.login();
    }

    /// <summary>
    /// Logs in first if needed. Otherwise a confirmation popup is shown instead of posting right
    /// away.
    /// </summary>
    public void _OpenFaceBook() {
        if (!FacebookBinding.isLoggedIn()) {
            FacebookBinding.login();
        } else {
            new MessageSetPopup("FACEBOOK_ANSWER_SEND", string.Empty);
        }
    }
    
    public void _SendFaceBook() {
        // Posts the higher of the web-registered score and scoreArray[0]; for example, web 800 and
        // local 950 posts 950.
        int tempScore = Mathf.Max(Config.webScoreInfo.score, Config.score.scoreArray[0]);
        string texts = "I have just scored " + tempScore + " points in Touch Fly for the iphone/ipod Touch!!";
         FacebookBinding.postMessageWithLinkAndLinkToImage( "link post from Touch Fly", "http://itunes.apple.com/us/app/touch-fly/id406594925?mt=8", texts, "http://games.example/files/touchfly.png", "I just can't stop playing Touch Fly!!\tCatch me if you can!" ); 
        // The "sending" popup appears as soon as the post call returns, without waiting for its
        // result.
        new MessageSetPopup("FACEBOOK_SENDING", string.Empty);
    }
    public void FaceBookSendSuccessPopupCall() {
        new MessageSetPopup("FACEBOOK_SEND_SUCCESS", string.Empty);
    }


    public void TwitterPost() {
        new MessagePostTwitter();
    }

    public void TwitterSendSuccessPopupCall() {
        new MessageSetPopup("TWITTER_SEND_SUCCESS", string.Empty);
    }
    
    public void ErrorPopupCall(string error) {
        new MessageSetPopup("ERROR", error);
    }

    /// <summary>
    /// Unity calls OnGUI only on enabled behaviours, so this shows or hides the whole overlay. Only
    /// hiding constructs MessageCloseOption.
    /// </summary>
    public void SetEnable(bool isEnable) {
        enabled = isEnable;
        if(!isEnable) {
            new MessageCloseOption();
        }
    }

    public void SaveConfig()
    {
        new MessageSaveConfig();
    }
    
    public void OnGUI () {
        
        // Draws nothing while the Twitter UI is enabled.
        if(twitterBehaviour.enabled)
            return;
        
        // The window is 480x320 and centred; on a 1024x768 screen its origin is (272, 224).
        GUI.Box(new Rect(Screen.width/2-480/2, Screen.height/2-320/2, 480, 320), "", GuiStyleBg); 
        
        // While a popup is enabled the panel is still drawn, but none of its controls respond.
        if(popupBehaviour.enabled)
            GUI.enabled = false;

        // Inside the group, every panel coordinate is relative to the window origin.
        GUI.BeginGroup(new Rect(Screen.width/2-480/2, Screen.height/2-320/2, 480, 320));
        switch(optionIdx) {
            case 0 :        SoundProcess();
                            break;
            case 1 :        RankProcess();
                            break;
            case 2 :        HowToPlayProcess();
                            break;
            case 3 :        ShopProcess();
                            break;
        }
        GUI.EndGroup();
        // Restores GUI.enabled so later GUI code is not left inert after a popup.
        GUI.enabled = true;
    }

    /// <summary>
    /// Draws the shop: the tabs, the item slots, a scrolling list of items and the animated carrot
    /// count. Buying or refunding here changes Config and saves it.
    /// </summary>
    public void ShopProcess() {
        GUI.skin = customSkin;

        if (GUI.Button(new Rect(Screen.width-87+1, 5,81,81), "", GuiStyleClose)) {
            audio.PlayOneShot(buttonClickSound);
            // In shop-only mode, closing saves the config and hides the overlay; otherwise it
            // returns to the sound panel.
            if(bOnlyShowShop) {
                SaveConfig();
                SetEnable(false);
                bOnlyShowShop = false;
            } else {
                optionIdx = 0;
            }
        }
        
        GUI.Box (new Rect (5, 7, 385, 297), "", GuiStyleShop_BG);

        if (GUI.Button(new Rect(403, 238, 65, 65), "", GuiStyleShop_BuyButton)) {
            audio.PlayOneShot(buttonClickSound);
        }
        

        
        // While the items tab is selected its toggle result is thrown away, so clicking it cannot
        // turn it off. When it is not selected it is drawn in a slightly different rect and its
        // result is stored.
        if(ShopToggleIdx[0])
            GUI.Toggle (new Rect (27, 74, 78, 31), ShopToggleIdx[0], "", GuiStyleShop_ItemToggle);
        else
            ShopToggleIdx[0] = GUI.Toggle (new Rect (27, 76, 77, 29), ShopToggleIdx[0], "", GuiStyleShop_ItemToggle);
        // Choosing the items tab clears the other two tabs.
        if(ShopToggleIdx[0]) {
            ShopToggleIdx[1] = false;
            ShopToggleIdx[2] = false;
        }


        int i = 0;
        int typeIdx;
        // Enabled slots show their background and any item in them. Disabled slots show an add
        // button instead.
        for(i=0;i<Config.slot.Length; i++) {
            if(Config.slot[i].enable) {
                GUI.Label(new Rect(328, 108+i*65, 49, 49), shopSlotBG);

                if(Config.slot[i].type != ShopItemType.None) {
                    typeIdx = (int)Config.slot[i].type;
                    // Grows at 3 per second, so a new item goes from 0.001 to full size in about a
                    // third of a second and is clamped at 1.
                    if(slotItemScale[i] < 1) {
                        slotItemScale[i] += Time.deltaTime * 3;
                        if(slotItemScale[i] > 1)
                            slotItemScale[i] = 1;
                    }
                    // Shrinks the button about the slot centre. At scale 0.5 it is 20.5 px wide
                    // and offset 10 px, which keeps the centre near 349.5.
                    if (GUI.Button(new Rect(329+(1-slotItemScale[i])*20,112+i*65+(1-slotItemScale[i])*20,41*slotItemScale[i],41*slotItemScale[i]), shopItemTexture[typeIdx], GuiStyleShop_ItemSlot)) {
                        Debug.Log("Slot button" + i + " Clicked! " + typeIdx);
                        // Empties the slot and refunds the full cost of the item. shopItemList and
                        // shopItemTexture are indexed by the ShopItemType value, so their order
                        // must match the enum.
                        Config.slot[i].type = ShopItemType.None;
                        SetCarrotCount(shopItemList[typeIdx].cost);
                        audio.PlayOneShot(buyCancelSound);
                        SaveConfig();
                    }
                }
            } else {
                // Enabling a slot costs no carrots, and the new slot starts empty.
                if (GUI.Button(new Rect(328, 108+i*65,49,49), "", GuiStyleShop_AddSlotButton)) {
                    Debug.Log("Add Slot button" + i + " Clicked!");
                    Config.slot[i].enable = true;
                    Config.slot[i].type = ShopItemType.None;
                    SaveConfig();
                }
            }
        } 

        // Content height is 51 px per item; for example, 6 items make 306 px inside a 152 px view.
        shopScrollPosition = GUI.BeginScrollView(new Rect(26, 105, 500, 152), shopScrollPosition, 
                          new Rect(0, 0, 480, shopItemList.Length * 51), false, false);

            int y = 0;
            for(i=0;i<shopItemList.Length; i++) {
                 y = i*51;
                // Rows are drawn only on the items tab, so the other tabs show an empty list.
                if(ShopToggleIdx[0]) {
                    if (GUI.Button(new Rect(2, y, 289, 52), " ", GuiStyleShop_ItemListBG)) {
                    Debug.Log("Item Pressed : " + shopItemList[i].itemName);
                        // The result of BuyItem is ignored, so SaveConfig runs even when the
                        // purchase is refused.
                        BuyItem(i);
                        SaveConfig();
                    }
                    GUI.Label(new Rect(8, y+6,41,41), shopItemTexture[(int)shopItemList[i].type],  GuiStyleShopItemName);
                    GUI.Label(new Rect(60, y+8,115,25), shopItemList[i].itemName,    GuiStyleShopItemName);
                    GUI.Label(new Rect(60, y+32,110,25), shopItemList[i].cost.ToString(),    GuiStyleScoreNumberSmallFont_Left);
                    GUI.Label(new Rect(175, y+10,110,25), shopItemList[i].itemText,    GuiStyleShopItemDescription);
                }
         }

        GUI.EndScrollView();

        // Shows the animated count, not Config.carrotCount.
        GUI.Label(new Rect(35, 268, 280,25), "MY CARROTS : " + showCarrotCount,    GuiStyleShopMyCarrotText);

        // Drag scrolling while Fire1 is held. On iPhone, a moving first touch adds half its delta
        // to the scroll. On other platforms, the mouse Y axis times 5 is added.
        if(Input.GetButton ("Fire1")) {
            if(Application.platform == RuntimePlatform.IPhonePlayer) {
                if (Input.touchCount > 0 && Input.GetTouch (0).phase == TouchPhase.Moved) {
                    touchDeltaPosition = Input.GetTouch(0).deltaPosition * 0.5f;
                    shopScrollPosition.y += touchDeltaPosition.y;
                } else {
                    // While the touch is still, the stored delta steps toward zero by
                    // deltaTime*0.001 and is set to 0 within ±0.001.
                    if(touchDeltaPosition.y > 0.001f) 
                        touchDeltaPosition.y -= Time.deltaTime*0.001f;
                    else if(touchDeltaPosition.y < -0.001f)
                        touchDeltaPosition.y += Time.deltaTime*0.001f;
                    else
                        touchDeltaPosition.y = 0;
                }
            } else {
                shopScrollPosition.y += Input.GetAxis("Mouse Y") * 5;
            }
        }
        
        // Counts down by 5 or up by 2 on each call and clamps at the target. For example, 100 to
        // 70 takes 6 calls, and 70 to 100 takes 15.
        if(bUpdateCarrotCount) {
            if(showCarrotCount > targetCarrotCount) {
                showCarrotCount -= 5;
                if(showCarrotCount < targetCarrotCount) {
                    showCarrotCount = targetCarrotCount;
                    bUpdateCarrotCount = false;
                }
            } else if(showCarrotCount < targetCarrotCount) {
                showCarrotCount += 2;
                if(showCarrotCount > targetCarrotCount) {
                    showCarrotCount = targetCarrotCount;
                    bUpdateCarrotCount = false;
                }
            }
        }
    }
    
    /// <summary>
    /// Adds a signed amount (negative for a purchase) to the stored carrots at once, then starts
    /// the display animation toward the new total.
    /// </summary>
    public void SetCarrotCount(int count) {
        Config.carrotCount += count;
        targetCarrotCount = Config.carrotCount;
        bUpdateCarrotCount = true;
    }

    /// <summary>
    /// Returns false if the player cannot afford the item, if any enabled slot already holds that
    /// type, or if no enabled slot is empty. Otherwise it fills the first empty enabled slot. For
    /// example, 120 carrots and cost 50 with slots [A, empty, disabled] puts the item in slot 1 and
    /// leaves 70.
    /// </summary>
    public bool BuyItem(int idx) {
        if(Config.carrotCount < shopItemList[idx].cost) {
            return false;
        } else {
            for(int i=0;i<Config.slot.Length; i++) {
                if(Config.slot[i].enable && Config.slot[i].type == shopItemList[idx].type) {
                    return false;
                }
            }
            for(int i=0;i<Config.slot.Length; i++) {
                if(Config.slot[i].enable && Config.slot[i].type == ShopItemType.None) {
                    Config.slot[i].type = shopItemList[idx].type;
                    Config.slot[i].count = shopItemList[idx].count;
                    SetCarrotCount(-shopItemList[idx].cost);
                    slotItemScale[i] = 0.001f;
                    audio.PlayOneShot(itemBuySound);
                    return true;
                }
            }
            return false;
        }
    }
    
    /// <summary>
    /// Draws the sound panel, whose controls write straight into Config. A snapshot taken before
    /// the controls lets the end of the method detect any change.
    /// </summary>
    public void SoundProcess() {
        GUI.skin = customSkin;
        
        GUI.Box(new Rect(5, 0, 323, 320), "", GuiStyleSoundBg);

        if (GUI.Button(new Rect(330, 110, 147, 75), "", GuiStyleMoreGames_N)) {
            // Clears the fullscreen flag and saves it before the browser opens.
            if(Screen.fullScreen) {
                Config.isFullScreen = false;
                new MessageSaveConfig();
            }
            Application.OpenURL(moreGameURL);
        }
                    
        if (GUI.Button(new Rect(330, 200, 147, 75), "", GuiStyleHowTo_N)) {
            audio.PlayOneShot(buttonClickSound);
            optionIdx = 2;
        }       

        // Values from before this pass's controls, compared below to decide whether to save.
        bool isBGM = Config.sound.isBGM;        
        bool isSE = Config.sound.isSE;
        float soundVolume = Config.sound.soundVolume;       
        bool enableNetwork = Config.enableNetwork;
        bool isFullScreen = Config.isFullScreen;

        
        // The volume slider writes Config from 0 to 1 directly, so every change while dragging
        // triggers a save below.
        Config.sound.soundVolume = GUI.HorizontalSlider(new Rect(23, 117, 251, 30), Config.sound.soundVolume, 0, 1);
        
        bool newToggle;
        // Comparing with the old value plays the click only when the toggle actually changes.
        newToggle = GUI.Toggle(new Rect(235, 155, 40, 40), Config.sound.isBGM, "");
        if(newToggle != Config.sound.isBGM) {
            audio.PlayOneShot(buttonClickSound);
            Config.sound.isBGM = newToggle;
        }
        
        newToggle = GUI.Toggle(new Rect(100, 155, 40, 40), Config.sound.isSE, "");
        if(newToggle != Config.sound.isSE) {
            audio.PlayOneShot(buttonClickSound);
            Config.sound.isSE = newToggle;
        }

        newToggle = GUI.Toggle(new Rect(235, 202, 40, 40), Config.isFullScreen, "");
        if(newToggle != Config.isFullScreen) {
            // This toggle plays the default clip of the AudioSource instead of the click sound.
            audio.Play();
            Config.isFullScreen = newToggle;
        }

        newToggle = GUI.Toggle(new Rect(235, 250, 40, 40), Config.enableNetwork, "");
        if(newToggle != Config.enableNetwork) {
            Config.enableNetwork = newToggle;
            // Only the network toggle constructs MessageNetworkStateChange.
            new MessageNetworkStateChange();
        }
        
        // ResetInputAxes clears input for the rest of the frame, so the same Escape press is not
        // handled again elsewhere.
        if (GUI.Button(new Rect(394, 5,81,81), "", GuiStyleClose) || Input.GetKeyDown("escape")) {
            Input.ResetInputAxes();
            audio.Play();
            SetEnable(false);
        }

        if( isBGM !=    Config.sound.isBGM ||
            isSE !=     Config.sound.isSE ||
            soundVolume !=  Config.sound.soundVolume ||
            enableNetwork !=  Config.enableNetwork ||
            isFullScreen != Config.isFullScreen) {
            // Any changed setting saves the config and constructs MessageSoundUpdate.
            SaveConfig();
            new MessageSoundUpdate();
        }
        
        // Resets the skin so other GUI code does not inherit customSkin.
        GUI.skin = null;
    }

    /// <summary>
    /// Pages through the how-to-play textures using arrow buttons that wrap around, and briefly
    /// shows an "n / total" label after each page change.
    /// </summary>
    public void HowToPlayProcess() {
        if (GUI.Button(new Rect(394, 5,81,81), "", GuiStyleClose) || Input.GetKeyDown("escape")) {
            Input.ResetInputAxes();
            audio.Play();
            // Closing returns to the sound panel rather than hiding the overlay.
            optionIdx = 0;
        }

        GUI.Box(new Rect(5, 0, 387, 320), "", GuiStyleHowtoBg);
        GUI.Label(new Rect(21, 78, 363, 221), howToPlay.howToPlayTextures[howToPlay.curTextureIdx]);

        // Arrows and the page label appear only when there is more than one page.
        if(howToPlay.howToPlayTextures.Length > 1) {
            Color tempColor = GUI.color;

            tempColor.a = 0.5f;

            GUI.color = tempColor;

            if (GUI.Button(new Rect(395, 105, 79, 65), "", GuiStyleHowTo_Up)) {
                audio.PlayOneShot(buttonClickSound);

                
                // Wraps around: going back from page 0 shows the last page.
                howToPlay.curTextureIdx --;
                howToPlay.labelLifeTime = howToPlay.LabelShowTime;
                if(howToPlay.curTextureIdx < 0)
                    howToPlay.curTextureIdx = howToPlay.howToPlayTextures.Length - 1;
            } else if (GUI.Button(new Rect(395, 225, 79, 65), "", GuiStyleHowTo_Down)) {
                audio.PlayOneShot(buttonClickSound);
                
                // Going past the last page returns to page 0.
                howToPlay.curTextureIdx ++;
                howToPlay.labelLifeTime = howToPlay.LabelShowTime;
                if(howToPlay.curTextureIdx == howToPlay.howToPlayTextures.Length)
                    howToPlay.curTextureIdx = 0;
            }
            
            // The label's alpha is the time left, so it fades as the time runs down and stops
            // being drawn at 0. A page change restarts it.
            howToPlay.labelLifeTime -= Time.deltaTime;
            if (howToPlay.labelLifeTime > 0) {
                tempColor = GUI.color;
                tempColor.a = howToPlay.labelLifeTime;
                GUI.color = tempColor;
                GUI.Label(new Rect(410, 188, 50, 22),(howToPlay.curTextureIdx+1) + " / " + howToPlay.howToPlayTextures.Length, "Box");
            }
        }
    }

    /// <summary>
    /// Called on every open, so the ranking always starts on the world view at the top of the list.
    /// </summary>
    public void RankProcessInit() {
        recordIdx = 0;
        scrollPosition = Vector2.zero;
    }
    
    /// <summary>
    /// Draws the ranking panel: the world view shows the web rank with local scores and a sync
    /// button, and the other view shows the friend list.
    /// </summary>
    public void RankProcess() {
        if (GUI.Button(new Rect(394, 5,81,81), "", GuiStyleClose) || Input.GetKeyDown("escape")) {
            Input.ResetInputAxes();
            audio.Play();
            if(bOnlyShowRecord) {
                SetEnable(false);
                bOnlyShowRecord = false;
            } else {
                optionIdx = 0;
            }
        }

        GUI.skin = customSkin;
        GUI.Box (new Rect (5, 7, 385, 297), "", GuiStyleRankBack);

        if(recordIdx == 0) {
            GUI.Box(new Rect(11,82,373,181), "", GuiStyleRank_WorldTile);
            // A rank of -1 means no web registration yet.
            if(Config.webScoreInfo.rank != -1) {
                string tempName = null;
                // Names of 4 or more characters are cut to 4 plus "...", so "Rocketeer" becomes
                // "Rock...".
                if(Config.webScoreInfo.nickName.Length >= 4) 
                    tempName = (Config.webScoreInfo.nickName.Substring(0,4)) + "...";
                else
                    tempName = Config.webScoreInfo.nickName;
                
                // The rank number is shown only for a positive web score; otherwise the name is
                // shown with 0.
                if(Config.webScoreInfo.score > 0) {
                    GUI.Label(new Rect(13,125,125,25), "No." + Config.webScoreInfo.rank,   GuiStyleScoreNumberFont);
                    GUI.Label(new Rect(128,125,90,25), tempName,    GuiStyleScoreNumberFont);
                    GUI.Label(new Rect(220,125,110,25), Config.webScoreInfo.score.ToString(),    GuiStyleScoreNumberFont);
                } else {
                    GUI.Label(new Rect(128,125,90,25), tempName,    GuiStyleScoreNumberFont);
                    GUI.Label(new Rect(220,125,110,25), "0",    GuiStyleScoreNumberFont);
                }
            } else
                GUI.Label(new Rect(72,125,200,25), "NO RANK DATA",    GuiStyleScoreNumberFont);



            // rank.score.Length gates the local score display, and the value shown is
            // Config.score.scoreArray[0].
            if(rank.score.Length > 0) 
                GUI.Label(new Rect(20,197,300,23), Config.score.scoreArray[0].ToString(),    GuiStyleScoreNumberFont);
            else
                GUI.Label(new Rect(35,197,260,25), "No rank data to display.",    GuiStyleTextFont);

            if(Config.score.lastScore > 0) 
                GUI.Label(new Rect(20,270,300,23), Config.score.lastScore.ToString(),    GuiStyleScoreNumberFont);
            else
                GUI.Label(new Rect(35,270,260,25), "No rank data to display.",    GuiStyleTextFont);


            if(rank.score.Length > 0) {
                // The sync button blinks when the local score beats the web score or there is no
                // web rank yet; otherwise it shows the first texture.
                if(Config.score.scoreArray[0] > Config.webScoreInfo.score || Config.webScoreInfo.rank == -1) {
                    syncButtonTime += 1f;
                    if(syncButtonTime > 15) {
                        syncButtonTime = 0;
                        GuiStyleRank_Sync.normal.background = syncTextures[syncButtonIdx];
                        
                        syncButtonIdx ++;
                        if(syncButtonIdx >= 2)
                            syncButtonIdx = 0;

                    }
                } else {
                    GuiStyleRank_Sync.normal.background = syncTextures[0];
                }

                if (GUI.Button(new Rect(292, 51, 79, 30), "", GuiStyleRank_Sync)) {
                    audio.PlayOneShot(buttonClickSound);
                    // With networking off it asks with a popup instead of posting the score.
                    if(Config.enableNetwork == false) {
                        new MessageSetPopup("ANSWER_NETWORK_ENABLE", string.Empty);
                    } else {
                        StartCoroutine(WebServerUpdate(0));
                    }
                }
            }
        } else {
            if (GUI.Button(new Rect(293, 56, 78, 28), "", GuiStyleRank_FBShare)) {
                audio.PlayOneShot(buttonClickSound);
                new MessageSetPopup("FACEBOOK_ANSWER_SEND", string.Empty);
            }

            // Draws the friend rows in recordIdx's non-zero view.
            UpdateFBRank();

        }       
        
        // Because && is short-circuited, the web button is not drawn at all without local scores.
        if(rank.score.Length > 0 && GUI.Button(new Rect(403, 238, 65, 65), "", GuiStyleRank_Web)) {
            audio.PlayOneShot(buttonClickSound);
            
            if(Config.enableNetwork == false) {
                new MessageSetPopup("ANSWER_NETWORK_ENABLE_WEBSERVER", string.Empty);
            } else {
                
                // Clears the fullscreen flag and saves it before the browser opens.
                if( Screen.fullScreen) {
                    Config.isFullScreen = false;
                    new MessageSaveConfig();
                }

                StartCoroutine(WebServerUpdate(1));
            }
        }
    }

    /// <summary>
    /// Draws the sorted friend rows in a scroll view, with the player's own row highlighted by id,
    /// then applies the same drag scrolling as the shop.
    /// </summary>
    public void UpdateFBRank() {
        string fbname = null;
        int height = 0;

        // Content height is 52 px per row.
        scrollPosition = GUI.BeginScrollView(new Rect(11, 90, 500, 200), scrollPosition, 
                                             new Rect(0, 0, 480, fbRecordsCount*52), false, false);
        for(int i=0;i<fbRecordsCount; i++) {
            // Null rows are skipped.
            if(fbRank[i] != null) {
                height = i*52;
                // Rows are matched to the player by id, not by name.
                if(fbUserID == fbRank[i].id) {
                    GUI.Button (new Rect(0, height, 372, 52), " ", GuiStyleRank_FBBg_Me);
                } else {
                    GUI.Button (new Rect(0, height, 372, 52), " ", GuiStyleRank_FBBg);
                }
                
                // A picture is drawn only after its download has given a texture.
                if(faceBookTextures[i])
                    GUI.Label(new Rect(51, height+2, 50, 50), faceBookTextures[i], GuiStyleFBTexture);
                
                // The place number is i+1 because the rows are already sorted.
                GUI.Label(new Rect(0, height+20, 50, 25), (i+1).ToString(), GuiStyleScoreNumberSmallFont_Center);
                
                // Names of 20 or more characters are cut to 20 plus "...".
                if(fbRank[i].name.Length >= 20)
                    fbname = fbRank[i].name.Substring(0,20) + "...";
                else 
                    fbname = fbRank[i].name;
                GUI.Label(new Rect(105, height+20, 180, 25), fbname, GuiStyleScoreNumberSmallFont);
                GUI.Label(new Rect(255, height+20, 110, 25), fbRank[i].score.ToString(), GuiStyleScoreNumberSmallFont_Right);
            }
        }
        
        GUI.EndScrollView();
        
        // Same drag scrolling as the shop, applied to the friend list's scroll position.
        if(Input.GetButton ("Fire1")) {
            if(Application.platform == RuntimePlatform.IPhonePlayer) {
                if (Input.touchCount > 0 && Input.GetTouch (0).phase == TouchPhase.Moved) {
                    touchDeltaPosition = Input.GetTouch(0).deltaPosition * 0.5f;
                    scrollPosition.y += touchDeltaPosition.y;
                } else {
                    if(touchDeltaPosition.y > 0.001f) 
                        touchDeltaPosition.y -= Time.deltaTime*0.001f;
                    else if(touchDeltaPosition.y < -0.001f)
                        touchDeltaPosition.y += Time.deltaTime*0.001f;
                    else
                        touchDeltaPosition.y = 0;
                }
            } else {
                scrollPosition.y += Input.GetAxis("Mouse Y") * 5;
            }
        }
    }   

    public void SetFBUserName(string name) {
        fbUserName = name;
    }

    public void SetFBUserID(string id) {
        fbUserID = id;
    }

    /// <summary>
    /// tbl must hold "count", "id1".."idN" and "name1".."nameN". The coroutine registers the
    /// player's score, sends the friend ids, builds the rows and then loads their pictures.
    /// </summary>
    public IEnumerator SendFriendRequest(Hashtable tbl) {
        WWWForm registerform = new WWWForm();
        registerform.AddField("id", fbUserID);
        registerform.AddField("score", Config.webScoreInfo.score.ToString());

        WWW wwwRegister = new WWW(fbRank_Register, registerform);
        // Waits for the registration to finish before asking for friend scores; the registration
        // reply is not read.
        yield return wwwRegister;
        
        int tblCount = int.Parse(tbl["count"].ToString());

        WWWForm form = new WWWForm();
        form.AddField("count", tblCount.ToString());
        // Kept so that FindName can map the returned ids back to names.
        fbFriendAll = new FBFriendAll[tblCount];

        for(int n=0; n<tblCount; n++) {
            fbFriendAll[n] = new FBFriendAll();
            fbFriendAll[n].id = tbl["id" + (n+1)].ToString();
            fbFriendAll[n].name = tbl["name" + (n+1)].ToString();
            form.AddField("id"+(n+1),  fbFriendAll[n].id);
        }
        
        WWW www = new WWW(fbRank_Friends, form);
        yield return www;
        
        // A transport error or the text "error" anywhere in the reply stops the update, and the
        // previous list stays.
        if (www.error == null && www.text.IndexOf("error") == -1) {
            // "<br>" and '&' both act as separators; the first field is the record count.
            string[] fbRecords = www.text.Replace("<br>","&").Split('&');
            
            fbRecordsCount = int.Parse(fbRecords[0]);
            // The count is clamped to the records actually present, then one is added for the
            // player's own row. For example, "2<br>111 500<br>222 300" gives 2 friends plus the
            // player, so 3 rows.
            fbRecordsCount = Mathf.Clamp(fbRecordsCount, 0, fbRecords.Length - 1);
            fbRecordsCount ++;

            fbRank = new FBRankClass[fbRecordsCount];
            faceBookTextures = new Texture2D[fbRecordsCount];
            fbDownLoader = new WWW[fbRecordsCount];

            
            for(int i=0; i<fbRecordsCount; i++) {
                // The last row is the player, using the current web score and name.
                if(i == fbRecordsCount-1) {
                    fbRank[i] = new FBRankClass();
                    fbRank[i].id = fbUserID;
                    fbRank[i].score = Config.webScoreInfo.score;
                    fbRank[i].name = fbUserName;
                } else {
                    // A record is "id score". When the score is missing, the default score is
                    // kept.
                    string[] words = fbRecords[i+1].Split(' ');
                    fbRank[i] = new FBRankClass();
                    fbRank[i].id = words[0];
                    if(words.Length > 1)
                        fbRank[i].score = int.Parse(words[1]);
                    // The name comes from the friend table, and unknown ids get an empty string.
                    // Names containing "&#" are blanked.
                    string tempName = FindName(words[0]);
                    if(tempName.Contains("&#"))
                        fbRank[i].name = "";
                    else
                        fbRank[i].name = tempName;
                }
            }       
            
            // Sorting happens before the downloads, so each picture is stored at its row's final
            // index.
            SortFBRank();
            
            for(int i=0; i<fbRecordsCount; i++) {
                // Pictures load one after another, each awaited, so they appear row by row.
                fbDownLoader[i] = new WWW("https://graph.facebook.com/" + fbRank[i].id + "/picture?type=small");
                yield return fbDownLoader[i];
                if (fbDownLoader[i] != null && fbDownLoader[i].texture) {
                    faceBookTextures[i] = fbDownLoader[i].texture;
                }
            }
        }
    }

    /// <summary>
    /// Linear search of the friend table by id; returns an empty string when no friend matches.
    /// </summary>
    public string FindName(string id) {
        for(int i=0;i<fbFriendAll.Length; i++) {
            if(fbFriendAll[i].id == id)
                return fbFriendAll[i].name;
        }

        return string.Empty;
    }

    /// <summary>
    /// Exchange sort by descending score. Because of &lt;=, equal scores also swap: [300, 500a,
    /// 500b] becomes [500b, 500a, 300].
    /// </summary>
    public void SortFBRank() {
        for (int i = 0; i < fbRank.Length - 1; i++) {
            for (int j = i + 1; j < fbRank.Length; j++) {
                if (fbRank[i].score <= fbRank[j].score) {
                    FBRankClass tempRank = fbRank[i];
                    fbRank[i] = fbRank[j];
                    fbRank[j] = tempRank;
                }
            }
        }
    }

    /// <summary>
    /// Opens the mail client through a mailto link with a preset subject and body.
    /// </summary>
    public void EMailUpdate() {
        Application.OpenURL("mailto:support@games.example?subject=hi!&body=Text%20goes%20here!");
    }


    public IEnumerator WebServerUpdate(int mode) {
        // Does nothing when there are no local scores.
        if(rank.score.Length > 0) {
            int tempStore = 0;
            // A platform code is sent as d_idx, and platforms not listed here send 60.
            if(Application.platform == RuntimePlatform.IPhonePlayer) tempStore = 50;
            else if(Application.platform == RuntimePlatform.Android) tempStore = 51;
            else if(Application.platform == RuntimePlatform.WindowsWebPlayer) tempStore = 52;
            else if(Application.platform == RuntimePlatform.OSXPlayer) tempStore = 53;
            else if(Application.platform == RuntimePlatform.OSXDashboardPlayer) tempStore = 54;
            else if(Application.platform == RuntimePlatform.WindowsPlayer) tempStore = 55;
            else tempStore = 60;
            
            // Mode 0 posts the game name, Config.MACAddress, the platform code and scoreArray[0].
            if(mode == 0) {
                WWWForm form = new WWWForm();
                form.AddField("Gamename", "RocketFly");
                form.AddField("d_num", Config.MACAddress);
                form.AddField("d_idx", tempStore);
                form.AddField("Score", Config.score.scoreArray[0]);
                WWW www = new WWW(webServerRegisterRankURL, form);
                yield return www;   
                if (www.error == null && www.text.IndexOf("error") == -1) {
                    // Field 0 of the reply is the status: 0 means failure, -1 asks the player to
                    // create an account, and 1 carries the rank, nickname and score in fields 1 to
                    // 3. Any other status shows no popup.
                    string[] result = www.text.Split(',');   
                    if(result.Length > 0 ) { 
                        int res = int.Parse(result[0]);
                        switch(res) {
                            case 0 :    new MessageSetPopup("FAIL_REGISTER_SCORE_WEB", string.Empty);
                                        break;
                            case -1 :   new MessageSetPopup("ANSWER_CREATE_ACCOUNT", string.Empty);
                                        break;
                            case 1 :    Config.webScoreInfo.rank = int.Parse(result[1]);
                                        Config.webScoreInfo.nickName = result[2];
                                        Config.webScoreInfo.score = int.Parse(result[3]);
                                        // Saves through Config directly rather than through
                                        // MessageSaveConfig.
                                        Config.SaveConfig();
                                        new MessageSetPopup("SUCCESS_REGISTER_SCORE_WEB", string.Empty);
                                        break;
                        }
                    }
                } else {
                    new MessageSetPopup("FAIL_REGISTER_SCORE_WEB", string.Empty);
                }
            } else {
                // Any mode other than 0 opens the ranking page, with the parameters added to the
                // URL as they are, without encoding.
                Application.OpenURL(webServerDisplayRank + "?Gamename=" + "RocketFly" + "&d_num=" + Config.MACAddress);
            }
        }
    }

}
