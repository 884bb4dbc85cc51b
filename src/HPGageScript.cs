/*
 * Draws a life gauge from three sprites: background, bar and label. Update eases the shown life
 * toward the rocket's lifeCount. The bar is red while the shown value falls and green while it
 * rises. Its width, position and texture width follow life divided by GameGlobal.maxHPGage. Once
 * settled, the bar pulses below 30 life and turns white otherwise.
 */
using System;
using UnityEngine;

[Serializable]
public class HPGageScript : MonoBehaviour {
    public LinkedSpriteManager spriteManager;
    public Transform hpGageBG;
    public Transform hpGageBar;
    public Transform hpGageText;
    Sprite bgSprite;
    Sprite barSprite;
    Sprite textSprite;
    Color gageBarColor;
    float lifeDisplayValue;
    float gageWidth = 6.0f;
    float gageHeight = 1.0f;
    RocketControlScript charaObjectScript;

    public virtual void Start() {
        charaObjectScript = (RocketControlScript)FindObjectOfType(typeof(RocketControlScript));
        bgSprite = spriteManager.AddSprite(hpGageBG.gameObject, gageWidth, gageHeight, 76, 541, 254, 33, true);
        spriteManager.MoveToFront(bgSprite);
        barSprite = spriteManager.AddSprite(hpGageBar.gameObject, gageWidth, gageHeight, 330, 541, 254, 33, true);
        spriteManager.MoveToFront(barSprite);
        textSprite = spriteManager.AddSprite(hpGageText.gameObject, 1.7f, 1.1f, 0, 554, 76, 46, true);
        spriteManager.MoveToFront(textSprite);
    }

    /// <summary>
    /// Time spent moving toward the current life; reset once the shown value matches.
    /// </summary>
    float gageReduceTime;

    public virtual void Update() {
        if (lifeDisplayValue != charaObjectScript.property.lifeCount) {
            gageReduceTime += Time.deltaTime;
            // The accumulated time is the Lerp factor, so the pull gets stronger each frame, and
            // from 1 upward the shown value lands on the target exactly.
            lifeDisplayValue = Mathf.Lerp(lifeDisplayValue, charaObjectScript.property.lifeCount, gageReduceTime);
            if (lifeDisplayValue > charaObjectScript.property.lifeCount) barSprite.SetColor(new Color(1, 0, 0, 1)); else barSprite.SetColor(new Color(0.2f, 1.0f, 0.2f, 1));
            if (lifeDisplayValue < 0) lifeDisplayValue = 0;
            float ratio = lifeDisplayValue / GameGlobal.maxHPGage;
            // At ratio 0.5 the bar is 3 units wide and shifted by -1.5, half of the 3 units cut
            // away.
            barSprite.offset = new Vector3(-(gageWidth * (1 - ratio)) * 0.5f, 0, 0);
            barSprite.SetSizeXY(gageWidth * ratio, gageHeight);
            // Texture width is cut to the same share of the 254-pixel source, so the art is
            // cropped rather than squashed.
            barSprite.uvDimensions = spriteManager.PixelSpaceToUVSpace((int)(254 * ratio), 33);
        } else {
            if (charaObjectScript.property.lifeCount < 30) {
                // Red with green and blue following the sine's magnitude: flashes between red and
                // white.
                float pulse = Mathf.Abs(Mathf.Sin(Time.timeSinceLevelLoad * 10));
                barSprite.SetColor(new Color(1, pulse, pulse, 1));
            } else barSprite.SetColor(new Color(1, 1, 1, 1));
            gageReduceTime = 0;
        }
    }
}
