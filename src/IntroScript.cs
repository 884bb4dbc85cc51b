/*
 * Runs a paged intro in which on-screen arrows or the space key slide between pages, and the skip
 * button or escape leaves the intro. Update drives a page hint through its fade phases and then
 * calls ChangeTextures, which moves any slide that ChangeNextScreen or ChangePrevScreen started.
 * NextProcessing and PrevProcessing act as a lock, so only one slide runs at a time, and curIdx is
 * shared by every method. StartGame fades the camera, then loads the tutorial on a first run and
 * the game scene otherwise.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class IntroScript : MonoBehaviour
{
	/// <summary>
	/// Pages in order, starting from index 0; when a page settles, its z is set to minus its index,
	/// so each later page gets a smaller z.
	/// </summary>
	public Transform[] introTextureObject;
    public GUIStyle buttonStyle;
    public GUIStyle leftButtonStyle;
    public GUIStyle rightButtonStyle;

    public float dragShowTime;
    public GUITexture dragBG;
    public GUIText dragText;

	/// <summary>
	/// While either flag is set, page changes are ignored until ChangeTextures clears it at the end
	/// of the slide.
	/// </summary>
	private bool NextProcessing = false;
	private bool PrevProcessing = false;
    private int curIdx = 0;

	private float moveTime = 0.0f;
	private Vector3 targetPos;

    /// <summary>
    /// Seconds the hint stays up after it has fully faded in; it is also used directly as the hint
    /// text's alpha.
    /// </summary>
    private float dragObjectLifeTime = 0.0f;

    private float textureAlpha = 0.0f;
    private float defaultDragAlpha = 0.0f;
    /// <summary>
    /// The hint stays hidden until this countdown reaches 0; it starts at one second, and any page
    /// change sets it straight to 0.
    /// </summary>
    private float dragCoolTime = 1.0f;

    public virtual void Start () 
	{
		Messenger.instance.Listen( "intro" , this ) ;
        dragObjectLifeTime = dragShowTime;

        textureAlpha = 0.0f;
        defaultDragAlpha = 0.0f;

        Config.introSkipCount += 1;
        new MessageSaveConfig();

        // The check is an equality, so the popup appears only when the count is exactly 5.
        if (Config.introSkipCount == 5)
            new MessageSetPopup("INTRO_SKIP", string.Empty);
	}
	
	/// <summary>
	/// Leaves the intro through the same fade-and-load path as the skip button.
	/// </summary>
	public virtual void _DisableIntro()
	{
        StartCoroutine(StartGame());
	}

    public virtual IEnumerator StartGame()
	{	
		Camera.main.SendMessage("FadeOut");
		// Gives the FadeOut message half a second before the scene is replaced.
		yield return new WaitForSeconds( 0.5f ) ;
        if (Config.firstRun)
            Application.LoadLevel("TutorialScene");
        else
            Application.LoadLevel("GameScene");
	}

	public virtual void ChangeTextures()
	{
		if( this.NextProcessing == true )
		{
			// With 3 times the frame time, a slide takes about a third of a second; at 60 fps
			// moveTime grows by 0.05 a frame and finishes in 20 frames.
			this.moveTime += Time.deltaTime * 3.0f;
			if( this.moveTime >= 1.0f )
			{
				this.moveTime = 0.0f;
				this.NextProcessing = false;
				this.introTextureObject[this.curIdx].position = new Vector3( 0 , 0 , 0 - this.curIdx);
			}
			else
			{
				this.introTextureObject[this.curIdx].position = Vector3.Lerp( this.targetPos , new Vector3( 0 , 0 , 0 - this.curIdx) , this.moveTime );
			}
		}
		else if( this.PrevProcessing == true )
		{
			this.moveTime += Time.smoothDeltaTime * 3.0f;
			if( this.moveTime >= 1.0f )
			{
				this.moveTime = 0.0f;
				this.PrevProcessing = false;
				this.introTextureObject[this.curIdx].position = new Vector3( 19 , 0 , 0 - this.curIdx);
                // curIdx drops only after the slide ends, so the page moving off to x 19 is the
                // one animated.
                this.curIdx--;
			}
			else
			{
				this.introTextureObject[this.curIdx].position = Vector3.Lerp( this.targetPos , new Vector3( 19 , 0 , 0 - this.curIdx) , this.moveTime ) ;
			}
		}

        // textureAlpha is never reset, so after the first second the current page is always drawn
        // at full alpha.
        this.textureAlpha += Time.deltaTime;
        if (textureAlpha > 1.0f)
            this.textureAlpha = 1.0f;

        introTextureObject[this.curIdx].renderer.material.color = new Color(1.0f, 1.0f, 1.0f, this.textureAlpha);
	}

	public virtual void ChangeNextScreen()
	{
        this.dragObjectLifeTime = this.dragShowTime;
        this.defaultDragAlpha = 1.0f;
        this.dragCoolTime = 0.0f;

		// A press during a slide still refreshes the hint, but it does not queue another page
		// change.
		if( this.NextProcessing == true || this.PrevProcessing == true )
			return ;

        // Stepping past the last page starts the game instead; with 3 pages, curIdx goes from 2 to
        // 3, fails the check and is set back to 2.
        this.curIdx++;
        if (this.curIdx < this.introTextureObject.Length)
        {
            this.NextProcessing = true;
            // The slide starts from wherever the page sits now.
            this.targetPos = this.introTextureObject[this.curIdx].position;
        }
        else
        {
            this.curIdx = this.introTextureObject.Length - 1;
            StartCoroutine(StartGame());
        }
    }

    public virtual void ChangePrevScreen()
    {
        this.dragObjectLifeTime = this.dragShowTime;
        this.defaultDragAlpha = 1.0f;
        this.dragCoolTime = 0.0f;

        if (this.NextProcessing == true || this.PrevProcessing == true)
            return;

        // Page 0 cannot go back, so on the first page only the hint is refreshed.
        if (this.curIdx > 0)
        {
            this.PrevProcessing = true;
            this.targetPos = this.introTextureObject[this.curIdx].position;
        }
    }

	public virtual void Update()
	{
        // The hint has three phases: hidden while dragCoolTime is above 0, fading in as
        // defaultDragAlpha climbs to 1, then fading out as dragObjectLifeTime counts down to 0.
        dragCoolTime -= Time.deltaTime;
        if (dragCoolTime < 0.0f)
            dragCoolTime = 0.0f;

        if (dragCoolTime == 0.0f)
        {
            defaultDragAlpha += Time.deltaTime;
            if (defaultDragAlpha > 1.0f)
                defaultDragAlpha = 1.0f;

            if (defaultDragAlpha == 1.0f)
            {
                this.dragObjectLifeTime -= Time.deltaTime;
                if (dragObjectLifeTime < 0.0f)
                    dragObjectLifeTime = 0.0f;

                // The background is capped at half alpha, while the text uses the remaining
                // lifetime, so the text only starts to fade in its last second.
                dragBG.color = new Color(1.0f, 1.0f, 1.0f, Mathf.Min(0.5f, dragObjectLifeTime));
                dragText.material.color = new Color(1.0f, 1.0f, 1.0f, dragObjectLifeTime);

                // Pages are numbered from 1, so curIdx 0 of 4 pages reads 1/4.
                dragText.text = "Click to go to the next page " + (curIdx + 1) + "/" + introTextureObject.Length;
            }
            else
            {
                dragBG.color = new Color(1.0f, 1.0f, 1.0f, Mathf.Min(0.5f, defaultDragAlpha));
                dragText.material.color = new Color(1.0f, 1.0f, 1.0f, defaultDragAlpha);

                dragText.text = "Click to go to the next page " + (curIdx + 1) + "/" + introTextureObject.Length;
            }
        }
        else
        {
            dragBG.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            dragText.material.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        }

		this.ChangeTextures () ;
	}

	public virtual void OnGUI()
	{
		// No buttons or keys respond until the page is more than 40% opaque, about 0.4 seconds
		// into the intro.
		if( textureAlpha <= 0.4f)
			return ;

        // A 113-pixel skip button centred horizontally, 70 pixels above the bottom edge.
        if (GUI.Button(new Rect(Screen.width * 0.5f - 56, (Screen.height - 70), 113, 38), "", this.buttonStyle))
        {
            this.audio.Play();
            StartCoroutine(StartGame());
        }

        if (this.curIdx > 0)
        {
            if (GUI.Button(new Rect(8, (Screen.height * 0.5f) - 42, 27, 84), "", this.leftButtonStyle))
            {
                this.audio.Play();
                this.ChangePrevScreen();
            }
        }

        if (GUI.Button(new Rect((Screen.width - 35), (Screen.height * 0.5f) - 42, 27, 84), "", this.rightButtonStyle))
        {
            this.audio.Play();
            this.ChangeNextScreen();
        }

        if (Input.GetKeyDown("space"))
        {
            // OnGUI runs several times per frame while GetKeyDown stays true. Clearing input keeps
            // one press from being handled again.
            Input.ResetInputAxes();
            this.audio.Play();
            this.ChangeNextScreen();
        }

        // Escape skips the whole intro, and clears input just as space does.
        if (Input.GetKeyDown("escape") == true)
        {
            Input.ResetInputAxes();
            this.audio.Play();
            StartCoroutine(StartGame());
        }
	}
}
