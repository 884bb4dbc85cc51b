/*
 * Runs the item hotbar. After 0.1 s, Start fills each slot from Config.slot: enabled slots holding
 * an item get its icon and a one-based key label, and the rest are blanked. BoosterCharge,
 * HpDouble and ChargeDouble items are hidden instead, and CheckMaintainItem applies them one by
 * one 0.2 s apart, then clears and saves their config slot. During play, a click on an icon or
 * keys 1 to 5 call UseItem, which gives the item to the rocket, spends one from the stored count
 * and saves.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class itemSlot {
    public GUITexture slotTexture;
    public GUIText slotText;
    public GUIText slotTextShadow;
    public ItemType type;
}

[Serializable]
public class ItemSlotScript : MonoBehaviour {

    public itemSlot[] slots;
    public Texture2D[] itemTextures;

    RocketControlScript charaObjectScript;
    Behaviour gamePauseBehaviour;

    public virtual IEnumerator Start() {
        charaObjectScript = (RocketControlScript)FindObjectOfType(typeof(RocketControlScript));
        gamePauseBehaviour = (Behaviour)FindObjectOfType(typeof(GamePauseScript));

        yield return new WaitForSeconds(0.1f);

        int i;
        // Runs over Config.slot, so slots needs at least as many entries.
        for (i = 0; i < Config.slot.Length; i++) {
            slots[i].type = ItemType.None;

            if (Config.slot[i].enable && Config.slot[i].type != ShopItemType.None) {
                // The ShopItemType value becomes both the icon index and the ItemType, so the two
                // enums' numbers must line up.
                SetSlot(i, (int)Config.slot[i].type);
                ShopItemType type = Config.slot[i].type;
                // The icon is hidden, but slots[i].type keeps the item so CheckMaintainItem can
                // find it.
                if (type == ShopItemType.BoosterCharge || type == ShopItemType.HpDouble || type == ShopItemType.ChargeDouble) {
                    slots[i].slotTexture.enabled = false;
                    slots[i].slotText.text = String.Empty;
                    slots[i].slotTextShadow.text = String.Empty;
                }
            } else {
                slots[i].slotTexture.enabled = false;
                slots[i].slotText.text = String.Empty;
                slots[i].slotTextShadow.text = String.Empty;
            }
        }

        StartCoroutine(CheckMaintainItem());
    }

    public virtual IEnumerator CheckMaintainItem() {
        int i;
        for (i = 0; i < slots.Length; i++) {
            ItemType type = slots[i].type;
            if (type == ItemType.BoosterCharge || type == ItemType.HpDouble || type == ItemType.ChargeDouble) {
                // Waits before each one, so two such items go in at 0.2 s and 0.4 s.
                yield return new WaitForSeconds(0.2f);

                UseItemSlot(i);
                slots[i].type = ItemType.None;

                // These are cleared outright rather than counted down as UseItem does.
                Config.slot[i].type = ShopItemType.None;
                Config.SaveItemSlot(i);
            }
        }
    }

    public virtual void SetSlot(int slotIdx, int itemIdx) {
        slots[slotIdx].slotTexture.enabled = true;
        slots[slotIdx].slotTexture.texture = itemTextures[itemIdx];
        slots[slotIdx].type = (ItemType)itemIdx;

        slots[slotIdx].slotText.text = (slotIdx + 1).ToString();
        // Shadow text is the slot's label drawn in black.
        slots[slotIdx].slotTextShadow.material.color = new Color(0, 0, 0, 1);
        slots[slotIdx].slotTextShadow.text = slots[slotIdx].slotText.text;
    }

    public virtual void Update() {
        // Input works only while the rocket exists and has life left, and while the pause
        // behaviour is disabled.
        if (charaObjectScript && charaObjectScript.property.lifeCount > 0 && !gamePauseBehaviour.enabled) {
            if (Input.GetButtonDown("Fire1")) {
                int i;
                for (i = 0; i < slots.Length; i++) {
                    if (slots[i].slotTexture.enabled && slots[i].slotTexture.HitTest(Input.mousePosition))
                        UseItem(i);
                }
            }

            // Keys 1 to 5 map to slots 0 to 4, so slots needs at least five entries.
            if (Input.GetKeyDown("1") && slots[0].slotTexture.enabled) UseItem(0);
            if (Input.GetKeyDown("2") && slots[1].slotTexture.enabled) UseItem(1);
            if (Input.GetKeyDown("3") && slots[2].slotTexture.enabled) UseItem(2);
            if (Input.GetKeyDown("4") && slots[3].slotTexture.enabled) UseItem(3);
            if (Input.GetKeyDown("5") && slots[4].slotTexture.enabled) UseItem(4);
        }
    }

    public virtual void UseItem(int idx) {
        UseItemSlot(idx);

        Config.slot[idx].count--;
        // At zero or below the slot empties in Config and on screen; otherwise it stays usable.
        if (Config.slot[idx].count <= 0) {
            Config.slot[idx].type = ShopItemType.None;

            slots[idx].type = ItemType.None;
            slots[idx].slotTexture.enabled = false;
            slots[idx].slotText.text = String.Empty;
            slots[idx].slotTextShadow.text = String.Empty;
        }

        Config.SaveItemSlot(idx);
    }

    public virtual void UseItemSlot(int idx) {
        charaObjectScript.SetItem((int)slots[idx].type);
    }
}
