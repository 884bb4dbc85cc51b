/*
 * Draws a three-pack carrot shop, starts purchases through IAPBinding and animates the carrot
 * counter. PurchaseSuccessful adds the pack to Config.carrotCount and creates a
 * MessageUpdateCarrot. _UpdateCarrot, which takes that message, re-enables the button and starts
 * the count-up that OnGUI advances. Disabling the component closes the shop.
 */
using UnityEngine;

[System.Serializable]
public class IAPScript : MonoBehaviour {
	public AudioClip buttonClik;
	public AudioClip itemBuySound;
	public AudioClip buySuccess;
	public Texture2D [] loadingTextures;
	public GUIStyle GuiStyleIAPBG;
	public GUIStyle GuiStyleBackButton;
	public GUIStyle GuiStyleBuyButton;
	public GUIStyle GuiStyleShopMyCarrotText;
	public GUIStyle GuiStyleIAPProductText;
	public GUIStyle GuiStyleIAPLoading;

	private Behaviour popupBehaviour;
	private int myCarrotCount=0;
	private bool updateCarrot=false;
	private int oldMyCarrotCount=0;
	private float updateCarrotTime=0;
	private float buySuccessTime = 0;
	private bool[] deActiveBuyButton=null;
	private int[] loadingIdx = null;
	private float[] loadingTimer = null;
	private int gameMenuWidth=480;
	private int gameMenuHeight=320;

	public void Start() {
		popupBehaviour = 	(Behaviour)FindObjectOfType(typeof(PopUpScript));
		
		Messenger.instance.Listen("UpdateCarrot", this);

		// Slots 0 to 2 match the three products; deActiveBuyButton true means a purchase is
		// pending and a spinner replaces the button.
		deActiveBuyButton = new bool[3];
		loadingIdx = new int[3];
		loadingTimer = new float[3];
		
		myCarrotCount = Config.carrotCount;
		updateCarrotTime = 0f;
	}
	
	public void _UpdateCarrot(MessageUpdateCarrot msg){
		if(enabled){
			updateCarrotTime=0f;
			oldMyCarrotCount=myCarrotCount;
			
			updateCarrot=true;
		}
		else{
			// While the component is disabled, OnGUI does not animate, so the count snaps straight
			// to the total.
			myCarrotCount = Config.carrotCount;
		}
		if(deActiveBuyButton != null)
			deActiveBuyButton[msg.idx] = false;
	}
	
	public void OnGUI() {
		GUI.depth = 0;
		
		GUI.BeginGroup(new Rect(Screen.width/2 - gameMenuWidth/2, Screen.height/2 - gameMenuHeight/2, gameMenuWidth, gameMenuHeight));
			GUI.Box(new Rect(0,0,gameMenuWidth,gameMenuHeight), "", this.GuiStyleIAPBG);

			if(popupBehaviour.enabled==true){
				GUI.enabled = false;
			}
			
			if(GUI.Button(new Rect(gameMenuWidth-84,4, 81, 81),"", this.GuiStyleBackButton)){
				audio.PlayOneShot(buttonClik);
				enabled = false;
			}

			GUI.Label(new Rect(230, 85, 280, 25), myCarrotCount.ToString(), GuiStyleShopMyCarrotText);
			
			UpdateBuy();
			
			// OnGUI runs several times a frame, so limiting the count-up to the Repaint event adds
			// Time.deltaTime only once per frame.
			if(updateCarrot && Event.current.type == EventType.Repaint){
				UpdateCarrot();
			}
				
		GUI.EndGroup ();
		
		// Reset after the group so GUI drawn later is not left greyed out.
		GUI.enabled=true;
	}
	
	public void UpdateBuy(){
		for (int i=0; i<3; i++) {
			switch(i){
			case 0:
				GUI.Label(new Rect(181, 130, 280, 25), GameGlobal.productCount[i] + " Carrot : $0.99", GuiStyleIAPProductText);
				break;
			case 1:
				GUI.Label(new Rect(181, 185, 280, 25), GameGlobal.productCount[i] + " Carrot : $1.99", GuiStyleIAPProductText);
				break;
			case 2:
				GUI.Label(new Rect(171, 245, 280, 25), GameGlobal.productCount[i] + " Carrot : $2.99", GuiStyleIAPProductText);
				break;
			}
			
			if(deActiveBuyButton[i] == false){
				// Rows are 58 pixels apart: y is 115, 173 and 231.
				if(GUI.Button(new Rect(45, 115+58*i, 83, 39), "", this.GuiStyleBuyButton)){
					audio.PlayOneShot(itemBuySound);
					IAPBinding.buyItem(i);
					deActiveBuyButton[i] = true;
				}
			}
			else{
				GUI.Label(new Rect(65, 115+58*i, 43, 41), loadingTextures[loadingIdx[i]], GuiStyleIAPLoading);
				
				// Five spinner textures cycle about every 0.12 s, with index 4 wrapping to 0, so
				// loadingTextures needs at least five entries.
				if(Event.current.type == EventType.Repaint) loadingTimer[i] += Time.deltaTime;
				if(loadingTimer[i] > 0.12f){
					loadingTimer[i] = 0f;
					loadingIdx[i]++;
					if(loadingIdx[i]>4)
						loadingIdx[i] = 0;
				}
			}
		}
	}
	
	public void SetActiveBuyButton(string str){
		// int.Parse throws on non-numeric text, and an index outside 0 to 2 throws.
		deActiveBuyButton[int.Parse(str)]=false;
	}
	
	/// <summary>
	/// The store's callback for a paid purchase of product str (0 to 2).
	/// </summary>
	public void PurchaseSuccessful(string str){
		int idx = int.Parse(str);
		Config.carrotCount += GameGlobal.productCount[idx];
		new MessageSaveConfig();
		new MessageUpdateCarrot(idx);
	}
	
	public void UpdateCarrot(){
		// Halving the step makes t reach 1 in about two seconds, and Lerp clamps t. Going from 100
		// to 200, the label shows 150 one second in.
		updateCarrotTime += Time.deltaTime * 0.5f;
		
		buySuccessTime += Time.deltaTime;
		if(buySuccessTime > 0.16f){
			buySuccessTime = 0;
			audio.PlayOneShot(buySuccess);
		}

		myCarrotCount = (int)Mathf.Lerp(oldMyCarrotCount, Config.carrotCount, updateCarrotTime);
		
		if(myCarrotCount == Config.carrotCount){
			updateCarrot=false;
		}
	}
}
