/*
 * Shows the player's online rank. Start builds digit sprites and the label and infinity sprites,
 * and hides the next-rank text. It reads the network flag, and when the network is on it starts
 * LoadRankScores. That coroutine fetches the held scores, turns the rank on and replays the latest
 * round score. SetScore counts the held scores above the round score to get the rank and the score
 * needed to climb. SetRank draws the digits, and Update shrinks changed digits back and shakes the
 * camera for top ranks. While the rank is inactive, Update cycles a three-frame linking animation.
 * When the network is off or the request fails, _SetDisable hides everything.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public partial class RankTextScript : MonoBehaviour {

    public Texture2D[] linkingTextures;
    public GUITexture linkingObject;
    public Transform[] RankCount;
    public Transform RankTextPlane;
    public Transform infinityPlane;
    public GUITexture nextRankObject;
    public GUIText nextRankTextObject;
    public GUIText nextRankTextShadowObject;

    public LinkedSpriteManager spriteManager;

    float scaleValue;
    string val_str;

    float scaleTemp;

    CameraShake shakeScript;
    Sprite rankTextSprite;
    Sprite infinitySprite;
    Sprite[] numberSprite;
    Vector2[] numberUV;

    /// <summary>
    /// Rank now shown; 0 means no rank and shows the infinity sign.
    /// </summary>
    int curRank;
    /// <summary>
    /// Last next-rank score written, so an unchanged value is skipped.
    /// </summary>
    int curNextScore;
    bool activateRank;
    bool networkState;

    int linkingObjectIdx;
    float linkingObjectTime;

    private string rankScoresURL = "http://games.example/html/rank/best.php";
    /// <summary>
    /// Null until a load succeeds; until then SetScore only records the score.
    /// </summary>
    int[] heldScores;
    int roundScore;

    public virtual void Start() {
        Messenger.instance.Listen("network", this);

        numberUV = new Vector2[10];
        int i = 0;
        while (i < 10) {
            // Digits sit 50 pixels apart on one row, so digit 3 starts at pixel x 150.
            numberUV[i] = spriteManager.PixelCoordToUVCoord(0 + i * 50, 261);
            i++;
        }
        numberSprite = new Sprite[RankCount.Length];
        i = 0;
        while (i < RankCount.Length) {
            numberSprite[i] = spriteManager.AddSprite(RankCount[i].gameObject, 0.3f, 0.85f, 0, 261, 50, 57, false);
            spriteManager.MoveToFront(numberSprite[i]);
            numberSprite[i].hidden = true;
            i++;
        }
        rankTextSprite = spriteManager.AddSprite(RankTextPlane.gameObject, 2.8f, 1.0f, 248, 305, 150, 44, true);
        spriteManager.MoveToFront(rankTextSprite);
        infinitySprite = spriteManager.AddSprite(infinityPlane.gameObject, 2.3f, 1.0f, 0, 306, 75, 45, true);
        spriteManager.MoveToFront(infinitySprite);

        // Rest scale of every rank digit, taken from the first digit's y scale.
        scaleValue = RankCount[0].localScale.y;

        shakeScript = (CameraShake)this.GetComponent("CameraShake");

        rankTextSprite.hidden = false;
        infinitySprite.hidden = false;

        nextRankTextShadowObject.material.color = new Color(0, 0, 0, 1);

        nextRankObject.enabled = false;
        nextRankTextObject.enabled = false;
        nextRankTextShadowObject.enabled = false;

        activateRank = false;

        _NetworkStateChange();
        if (networkState) StartCoroutine(LoadRankScores());
    }

    public virtual void _NetworkStateChange() {
        networkState = Config.enableNetwork;
        if (!networkState) this._SetDisable();
    }

    public virtual void SetActivateRank(bool flag) {
        activateRank = flag;

        if (!activateRank) this._SetDisable(); else {
            // With no rank yet, shows the label with the infinity sign.
            if (curRank == 0) {
                infinitySprite.hidden = false;
                rankTextSprite.hidden = false;
            }
            nextRankObject.enabled = true;
            nextRankTextObject.enabled = true;
            nextRankTextShadowObject.enabled = true;
        }
    }

    public virtual void SetNextRankScore(int score) {
        // Rank 1 has nothing above it, so the next-rank text is hidden. SetScore calls SetRank
        // first, so curRank is already current here.
        if (curRank == 1) {
            nextRankObject.enabled = false;
            nextRankTextObject.enabled = false;
            nextRankTextShadowObject.enabled = false;
        } else {
            // Nothing changes if the score is unchanged, the rank is inactive or the network is
            // off.
            if (curNextScore == score || !activateRank || !networkState) return;
            curNextScore = score;

            nextRankTextObject.text = curNextScore.ToString();
            nextRankTextShadowObject.text = curNextScore.ToString();

            nextRankObject.enabled = true;
            nextRankTextObject.enabled = true;
            nextRankTextShadowObject.enabled = true;
        }
    }

    public virtual void Update() {
        if (networkState)
            if (activateRank) {
                // A hidden label while active means the display was cleared; SetRank redraws the
                // stored rank.
                if (rankTextSprite.hidden) {
                    int val = curRank;
                    curRank = 0;
                    SetRank(val);
                }

                int i;
                for (i = 0; i < RankCount.Length; i++) {
                    // Ranks up to 1000 shrink back at 30 units per second; higher ranks snap to
                    // rest at once.
                    if (curRank <= 1000) {
                        if (RankCount[i].localScale.y <= scaleValue) continue;
                        Vector3 scale = RankCount[i].localScale;
                        scale.x = scale.x - 30 * Time.deltaTime;
                        scale.y = scale.y - 30 * Time.deltaTime;
                        if (scale.x <= scaleValue) {
                            scale.x = scaleValue;
                            // At rank 100 or better the camera shakes on the frame a digit lands;
                            // a resting digit is skipped at the check above, so this fires once
                            // per enlargement.
                            if (curRank <= 100) shakeScript.SetShake();
                        }
                        if (scale.y <= scaleValue) scale.y = scaleValue;
                        RankCount[i].localScale = scale;
                    } else {
                        Vector3 scale = RankCount[i].localScale;
                        scale.x = scaleValue;
                        scale.y = scaleValue;
                        RankCount[i].localScale = scale;
                    }
                }
                linkingObject.enabled = false;
            } else {
                linkingObjectTime += Time.deltaTime;
                if (linkingObjectTime > 0.5f) {
                    linkingObjectTime = 0;
                    linkingObjectIdx++;
                    // Frames cycle 0, 1, 2 every 0.5 s, so linkingTextures needs at least three
                    // entries.
                    if (linkingObjectIdx == 3) linkingObjectIdx = 0;
                }
                linkingObject.enabled = true;
                linkingObject.texture = linkingTextures[linkingObjectIdx];
            }
    }

    /// <summary>
    /// Rank 0 is no rank: the label and the infinity sign. Any other rank shows the label and its
    /// digits, enlarging those that changed since the rank shown before.
    /// </summary>
    public virtual void SetRank(int rank) {
        // Empty on the first call or after rank 0, so every digit of the new rank enlarges.
        string old_str = val_str ?? "";
        curRank = rank;
        rankTextSprite.hidden = false;
        infinitySprite.hidden = rank != 0;
        val_str = rank == 0 ? "" : rank.ToString();
        int i;
        for (i = 0; i < RankCount.Length; i++) {
            // Digits fill from the left: rank 42 with four places shows "4" and "2" and hides the
            // other two.
            numberSprite[i].hidden = i >= val_str.Length;
            if (numberSprite[i].hidden) continue;
            numberSprite[i].lowerLeftUV = numberUV[val_str[i] - '0'];
            if (i >= old_str.Length || old_str[i] != val_str[i]) {
                scaleTemp = scaleValue * 1.5f;
                RankCount[i].localScale = new Vector3(scaleTemp, scaleTemp, RankCount[i].localScale.z);
            }
        }
    }

    /// <summary>
    /// Asks the game server for the best scores it holds, best first. With them the rank shows;
    /// a failed request hides it.
    /// </summary>
    public virtual IEnumerator LoadRankScores() {
        WWWForm form = new WWWForm();
        form.AddField("Gamename", "RocketFly");
        WWW www = new WWW(rankScoresURL, form);
        yield return www;
        if (www.error != null) {
            SetActivateRank(false);
        } else {
            // Comma-separated reply with empty pieces dropped; a piece that isn't a number makes
            // int.Parse throw and ends the coroutine before the rank turns on.
            string[] scores = www.text.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            heldScores = new int[scores.Length];
            for (int i = 0; i < scores.Length; i++) heldScores[i] = int.Parse(scores[i]);
            SetActivateRank(true);
            // Replays the last round score, which may have come in while the request was pending.
            SetScore(roundScore);
        }
    }

    /// <summary>
    /// The round's score changed: the rank is one more than the held scores above it, and the next
    /// rank's score is the lowest of those.
    /// </summary>
    public virtual void SetScore(int score) {
        roundScore = score;
        if (heldScores == null) return;
        int above = 0;
        while (above < heldScores.Length && heldScores[above] > score) above++;
        SetRank(1 + above);
        // When nothing is above the score, rank 1 results and SetNextRankScore hides the next-rank
        // text, so the score passed here goes unshown.
        SetNextRankScore(above > 0 ? heldScores[above - 1] : score);
    }

    public virtual void _SetDisable() {
        rankTextSprite.hidden = true;
        infinitySprite.hidden = true;

        nextRankObject.enabled = false;
        nextRankTextObject.enabled = false;
        nextRankTextShadowObject.enabled = false;

        int idx;
        for (idx = 0; idx < RankCount.Length; idx++) numberSprite[idx].hidden = true;

        linkingObject.enabled = false;
    }
}
