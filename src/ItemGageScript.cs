/*
 * Shows a countdown gauge for an active item. SetGage shows the background and bar, sets the item
 * mark texture and sets both max and current to the given value in seconds. Update counts current
 * down by frame time, and every 0.1 s it redraws the bar as a share of max. It disables itself
 * below zero. SetEnable toggles this component as well as the sprites, so Update runs only while a
 * gauge is active. The component also listens for "banner" messages, and its two banner methods
 * move the gauge and mark vertically.
 */
using System;
using UnityEngine;

[Serializable]
public class ItemGageScript : MonoBehaviour {

    public LinkedSpriteManager spriteManager;

    public Transform itemGageBG;
    public Transform itemGageBar;
    public GUITexture itemMark;
    public Texture2D[] itemMarkTextures;

    float gageWidth = 8.0f;
    float gageHeight = 1.8f;

    Sprite bgSprite;
    Sprite barSprite;
    Sprite barSpriteFULL;
    Sprite carrotSprite;

    Color gageBarColor;
    float lifeDisplayValue;

    float localTime;
    float boosterCalcCoolTime;
    float iAdCheckTime;

    RocketControlScript charaObjectScript;
    Behaviour gamePauseBehaviour;

    /// <summary>
    /// Length and remaining time of the current item, in the same units as SetGage's argument.
    /// </summary>
    float maxVal;
    float curVal;


    public virtual void Start() {
        Messenger.instance.Listen("banner", this);
        charaObjectScript = (RocketControlScript)FindObjectOfType(typeof(RocketControlScript));
        gamePauseBehaviour = (Behaviour)FindObjectOfType(typeof(GamePauseScript));

        bgSprite = spriteManager.AddSprite(itemGageBG.gameObject, gageWidth, gageHeight, 0, 694, 327, 70, true);
        spriteManager.MoveToFront(bgSprite);
        barSprite = spriteManager.AddSprite(itemGageBar.gameObject, gageWidth, gageHeight, 327, 694, 327, 70, true);
        spriteManager.MoveToFront(barSprite);

        Vector3 position = transform.position;
        position.y = -5.472837f;
        transform.position = position;

        // Starts hidden and disabled, so nothing counts down before SetGage.
        SetEnable(false);
    }

    public virtual void _BannerEnable() {
        Vector3 position = transform.position;
        position.y = -4.12265f;
        transform.position = position;
        Vector3 markPosition = itemMark.transform.position;
        markPosition.y = 0.17f;
        itemMark.transform.position = markPosition;
    }

    public virtual void _BannerDisable() {
        Vector3 position = transform.position;
        position.y = -6.421239f;
        transform.position = position;
        Vector3 markPosition = itemMark.transform.position;
        markPosition.y = 0.078f;
        itemMark.transform.position = markPosition;
    }

    public virtual void SetGage(float val, int type) {
        SetEnable(true);
        maxVal = val;
        curVal = val;

        // type indexes itemMarkTextures, so it must be below that array's length.
        itemMark.texture = itemMarkTextures[type];
    }

    public virtual void SetEnable(bool val) {
        this.enabled = val;
        itemMark.enabled = val;

        if (val) {
            spriteManager.ShowSprite(bgSprite);
            spriteManager.ShowSprite(barSprite);

            // GUITexture positions are fractions of the screen, so the mark sits at 0.886 of the
            // width in 720-pixel-high full screen and at 0.928 otherwise.
            if (Config.isFullScreen && Screen.height == 720) {
                Vector3 markPosition = itemMark.transform.position;
                markPosition.x = 0.886f;
                itemMark.transform.position = markPosition;
            } else {
                Vector3 markPosition = itemMark.transform.position;
                markPosition.x = 0.928f;
                itemMark.transform.position = markPosition;
            }
        } else {
            spriteManager.HideSprite(bgSprite);
            spriteManager.HideSprite(barSprite);
        }
    }

    public virtual void Update() {
        boosterCalcCoolTime += Time.deltaTime;

        curVal -= Time.deltaTime;
        // Disabling stops later frames, but the rest of this frame still runs with curVal clamped
        // to 0.
        if (curVal < 0) {
            SetEnable(false);
            curVal = 0;
        }

        // The countdown runs every frame, but the bar is redrawn at most every 0.1 s.
        if (boosterCalcCoolTime > 0.1f) {
            boosterCalcCoolTime = 0;

            // With a 10 s item and 2.5 s left, ratio is 0.25: width 2, offset +3, UV start
            // 327+245=572, UV width 81 pixels, so the right quarter of the bar art stays.
            float ratio = curVal / maxVal;

            barSprite.offset = new Vector3(gageWidth * (1.0f - ratio) * 0.5f, 0, 0);
            barSprite.lowerLeftUV = spriteManager.PixelCoordToUVCoord((int)(327 + 327 * (1.0f - ratio)), 694);
            barSprite.SetSizeXY(gageWidth * ratio, gageHeight);
            barSprite.uvDimensions = spriteManager.PixelSpaceToUVSpace((int)(327 * ratio), 70);
        }
    }
}
