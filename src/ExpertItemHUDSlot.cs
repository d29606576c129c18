using UnityEngine;
using UnityEngine.UI;
using System.Collections;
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
    /// Both bars are reset. An item of NONE hides the slot; any other item is shown and starts
    /// its run. The label is hidden either way.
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
            icon.SetAlpha(1f);
            corItem = StartCoroutine(RunItem());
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
        StopEffects();

        watchingMod = null;
        progCooldown.KillTween();
        progCooldown.progress = 0f;
        prog.KillTween();
        prog.progress = 0f;
        icon.SetAlpha(0.4f);

        if(corItem != null) {
            StopCoroutine(corItem);
        }
        if(corDur != null) {
            StopCoroutine(corDur);
        }
    }


    void StopEffects() {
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

        // Removes every modifier this slot added, keyed by its id string. Clearing the list makes
        // a repeated deactivation remove nothing.
        foreach(var pair in addedMods) {
            pair.Key.RemoveMod(pair.Value);
        }
        addedMods.Clear();
    }

    /// <summary>
    /// Every checkInterval the item triggers. triggerOnce ends the run there, its effects staying
    /// until the slot is deactivated; otherwise the effects last duration (0 keeps them on), the
    /// cooldown (drawn up to cooldownMax when set) passes, and the next trigger follows, up to
    /// loops triggers (0 for no limit).
    /// </summary>
    IEnumerator RunItem() {
        for(int i = 0; eItem.loops <= 0 || i < eItem.loops; i++) {
            yield return new WaitForSeconds(eItem.checkInterval);
            TriggerItem();
            if(eItem.info.triggerOnce) {
                yield break;
            }
            if(eItem.duration > 0) {
                yield return corDur = StartCoroutine(RunDuration());
            }
            float cooldown = eItem.cooldownMax > 0 ? Random.Range(eItem.cooldown, eItem.cooldownMax) : eItem.cooldown;
            progCooldown.TweenProgress(1f, 0f, cooldown);
            yield return new WaitForSeconds(cooldown);
        }
    }

    IEnumerator RunDuration() {
        prog.TweenProgress(1f, 0f, eItem.duration);
        yield return new WaitForSeconds(eItem.duration);
        StopEffects();
    }

    /// <summary>
    /// Pops the item's icon up over the ship and applies each effect that the game has a receiver
    /// for, with its value for the item's rarity.
    /// </summary>
    void TriggerItem() {
        PoolUtils.Spawn<MGEIPopUpFx>("EIPopUpFx", Player.Instance.transform.position).SetIcon(eItem.itemId);
        foreach(ExpertItem_EffectInfo effect in eItem.info.effects) {
            switch(effect.id) {
                case ExpertItem_EffectId.FireLaserDPS:
                    MGExpertItemManager.instance.FirePiercingLaser(eItem.GetEffectFloat(effect.id));
                    break;

                case ExpertItem_EffectId.SpinShield:
                    MGExpertItemManager.instance.ActivateSpinShield(eItem.GetEffectInt(effect.id));
                    break;

                case ExpertItem_EffectId.AddShieldBreakChance:
                    AddMod(GameManager.Instance.mod_ShieldBreakChance, eItem.GetEffectFloat(effect.id) * MGExpertItemManager.chanceMult);
                    break;

                case ExpertItem_EffectId.AddDamagePercMultWave:
                    AddMod(GameManager.Instance.mod_DamageMultWave, eItem.GetEffectFloat(effect.id));
                    break;

                case ExpertItem_EffectId.IceColumn:
                case ExpertItem_EffectId.FlameColumn:
                    PoolUtils.Spawn<MGInstantColumn>(effect.id.ToString(), Player.Instance.transform.position).Activate(true);
                    break;

                case ExpertItem_EffectId.EMPInSecs:
                    MGEMP emp = PoolUtils.Spawn<MGEMP>("EMP", Player.Instance.transform.position);
                    emp.duration = eItem.GetEffectFloat(effect.id);
                    emp.Activate();
                    break;
            }
        }
    }

    /// <summary>
    /// The modifier goes in under this slot's id and takes the item's cooldown, which the
    /// cooldown bar then shows.
    /// </summary>
    void AddMod(PlayerStatModifier mod, float value) {
        addedMods[mod] = GetInstanceID().ToString();
        mod.AddMod(addedMods[mod], value);
        mod.cooldown = eItem.cooldown;
        watchingMod = mod;
    }

    void Update() {
        // A cooldown of zero is skipped to avoid dividing by zero. A curCooldown of 2 over a
        // cooldown of 8 shows 0.25.
        if(watchingMod != null && watchingMod.cooldown != 0) {
            progCooldown.progress = watchingMod.curCooldown / watchingMod.cooldown;
        }
    }
}
