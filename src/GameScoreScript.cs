/*
 * Draws the score as a row of digit sprites from a shared LinkedSpriteManager. Start must run
 * first: it builds the UV table for the ten digits, one sprite per score transform plus a label
 * sprite, and hides the digits. SetScore then picks each digit's UV and enlarges each changed
 * digit to 1.5 times its rest scale. Update shrinks enlarged digits back to rest every frame.
 */
using System;
using UnityEngine;

[Serializable]
public class GameScoreScript : MonoBehaviour {
    public Transform scoreText;
    public Transform[] score;
    public LinkedSpriteManager spriteManager;

    /// <summary>
    /// Rest scale of every digit, taken from the first digit's y scale.
    /// </summary>
    float scaleValue;
    string val_str;
    /// <summary>
    /// Digits shown last time; seven zeros before the first SetScore, so that call enlarges every
    /// visible digit that isn't zero.
    /// </summary>
    string val_strBackup;
    float scaleTemp;
    Sprite[] numberSprite;
    Vector2[] numberUV;

    public virtual void Start() {
        scaleValue = score[0].localScale.y;
        val_strBackup = "0000000";
        numberUV = new Vector2[10];
        int i = 0;
        while (i < 10) {
            // Digits sit 47 pixels apart on one row, so digit 3 starts at pixel x 141.
            numberUV[i] = spriteManager.PixelCoordToUVCoord(0 + i * 47, 204);
            i++;
        }
        numberSprite = new Sprite[score.Length];
        i = 0;
        while (i < score.Length) {
            numberSprite[i] = spriteManager.AddSprite(score[i].gameObject, 0.85f, 1.3f, 0, 204, 47, 54, false);
            spriteManager.MoveToFront(numberSprite[i]);
            i++;
        }
        Sprite scoreTextSprite = spriteManager.AddSprite(scoreText.gameObject, 3.2f, 1.0f, 75, 305, 173, 44, true);
        spriteManager.MoveToFront(scoreTextSprite);
        InitScore();
    }

    public virtual void Update() {
        int i;
        for (i = 0; i < score.Length; i++) {
            if (score[i].localScale.y <= scaleValue) continue;
            Vector3 scale = score[i].localScale;
            // Both axes shrink 15 units per second; from a rest scale of 1, the 1.5 peak is gone
            // in about 0.033 s.
            scale.x = scale.x - 15 * Time.deltaTime;
            scale.y = scale.y - 15 * Time.deltaTime;
            if (scale.x <= scaleValue) scale.x = scaleValue;
            if (scale.y <= scaleValue) scale.y = scaleValue;
            score[i].localScale = scale;
        }
    }

    /// <summary>
    /// Writes the score into the digits, score[0] the most significant. Leading zeros stay hidden,
    /// and each digit that changed since the last score is enlarged; Update shrinks it back.
    /// </summary>
    public virtual void SetScore(int value) {
        // With seven digits, 42 becomes "0000042".
        val_str = value.ToString().PadLeft(score.Length, '0');
        bool leading = true;
        for (int i = 0; i < score.Length; i++) {
            int digit = val_str[i] - '0';
            // Stays true only through zeros before the last digit: for "0000042", indices 0 to 4
            // hide, and a score of 0 still shows one "0".
            leading = leading && digit == 0 && i < score.Length - 1;
            numberSprite[i].hidden = leading;
            numberSprite[i].lowerLeftUV = numberUV[digit];
            if (val_str[i] != val_strBackup[i] && !leading) {
                scaleTemp = scaleValue * 1.5f;
                score[i].localScale = new Vector3(scaleTemp, scaleTemp, score[i].localScale.z);
            }
        }
        val_strBackup = val_str;
    }

    public virtual void InitScore() {
        // Digits stay hidden until the first SetScore.
        for (int idx = 0; idx < score.Length; idx++) numberSprite[idx].hidden = true;
    }
}
