/*
 * Shows a text sprite when Set is called, then hides it and destroys its own game object 1.5
 * seconds later.
 */
using System;
using UnityEngine;

[Serializable]
public class GoTextScript : MonoBehaviour {
    public LinkedSpriteManager spriteManager;
    public Transform textObject;
    Sprite textSprite;
    float localTime;
    float alpha = 1;

    public virtual void Start() {
        textSprite = spriteManager.AddSprite(textObject.gameObject, 4.4f, 2.5f, 849, 242, 168, 92, true);
        spriteManager.MoveToFront(textSprite);
        spriteManager.HideSprite(textSprite);
    }

    public virtual void Set() {
        spriteManager.ShowSprite(textSprite);
    }

    public virtual void Update() {
        // The timer runs only while the sprite is visible, so the 1.5 s count starts at Set.
        if (!textSprite.hidden) {
            localTime += Time.deltaTime;
            if (localTime > 1.5f) {
                spriteManager.HideSprite(textSprite);
                localTime = 0;
                Destroy(gameObject);
            }
        }
    }
}
