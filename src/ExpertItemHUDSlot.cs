using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ExpertItemHUDSlot : MonoBehaviour {

    public ExpertItem eItem;
    public Text txtLabel;
    public Image icon;
    public MGProgressBar prog;
    public MGProgressBar progCooldown;

    //Item stuffs
    public Coroutine corItem;
    public Coroutine corDur;

    public Dictionary<PlayerStatModifier, string> addedMods = new Dictionary<PlayerStatModifier, string>();

    public PlayerStatModifier watchingMod;

    float itemSetTime;

    /// <summary>
    /// Both bars are reset. An item of NONE hides the slot. The label is hidden either way.
    /// </summary>
    public void SetItem(ExpertItem item) {
        progCooldown.progress = 0f;
        prog.progress = 0f;
        eItem = item;
        if(eItem.itemId == ExpertItemId.NONE) {
            gameObject.SetActive(false);
        } else {
            gameObject.SetActive(true);
            txtLabel.text = eItem.info.itemName;
            icon.sprite = eItem.info.icon;
        }
        // Starts the usage timer that DeactivateSlot reports.
        itemSetTime = Time.time;
        txtLabel.gameObject.SetActive(false);
    }

    public void ClearSlot() {
        eItem.itemId = ExpertItemId.NONE;
        eItem.rarity = ExpertItemRarity.Common;
        icon.sprite = null;
        txtLabel.text = "";
        gameObject.SetActive(false);
    }

    public void DeactivateSlot() {
        // Reports usage time measured from SetItem to now.
        if(eItem.itemId != ExpertItemId.NONE) {
            GameManager.Instance.RecordExpertItemUsage(eItem.itemId, Time.time - itemSetTime);
        }
        // Only these items have a running effect to stop here.
        switch(eItem.itemId) {
            case ExpertItemId.DeathRay:
                MGExpertItemManager.instance.StopPiercingLaser();
                break;

            case ExpertItemId.OrbitalShield:
                MGExpertItemManager.instance.StopSpinShield();
                break;

            case ExpertItemId.SupremeRapidE:
                break;
        }

        watchingMod = null;
        progCooldown.KillTween();
        progCooldown.progress = 0f;
        prog.KillTween();
        prog.progress = 0f;
        icon.SetAlpha(0.4f);

        // Removes every modifier this slot added, keyed by its id string. Clearing the list makes
        // a repeated deactivation remove nothing.
        foreach(var pair in addedMods) {
            pair.Key.RemoveMod(pair.Value);
        }
        addedMods.Clear();

        if(corItem != null) {
            StopCoroutine(corItem);
        }
        if(corDur != null) {
            StopCoroutine(corDur);
        }
    }


    void Update() {
        // A cooldown of zero is skipped to avoid dividing by zero. A curCooldown of 2 over a
        // cooldown of 8 shows 0.25.
        if(watchingMod != null && watchingMod.cooldown != 0) {
            progCooldown.progress = watchingMod.curCooldown / watchingMod.cooldown;
        }
    }
}
