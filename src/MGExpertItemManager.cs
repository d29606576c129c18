/*
 * Holds the expert item database and the equipped items, and drives a few effects attached to the
 * player. OnValidate rebuilds the infos of the equipped items and the list of ready infos.
 * ExpertItem resolves its info through the singleton's dictionary, built lazily from the database,
 * and reads rarity-tiered values from it. The manager persists across scenes and is loaded from
 * Resources on first access. It spawns the piercing laser and the spin shield once, attaches them
 * to the player and reuses them afterwards, and its context menu actions log descriptions and
 * generate localization entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MGExpertItemManager : MonoBehaviour {
    /// <summary>
    /// Sized to MAX_EQUIP_SLOTS by default; SetUiSelectors reads one entry per selector, so this
    /// array needs at least as many entries as there are selectors.
    /// </summary>
    [ArrayElementTitle("itemId")]
    public ExpertItem[] equippedExpertItems = new ExpertItem[MAX_EQUIP_SLOTS];
    [SerializeField]
    List<ExpertItemInfo> equippedExpertItemInfos = new List<ExpertItemInfo>();
    [SerializeField]
    List<ExpertItemInfo> _readyExpertItemInfos = new List<ExpertItemInfo>();
    public List<ExpertItemInfo> readyExpertItemInfos {
        get { return _readyExpertItemInfos; }
    }

    void OnValidate(){
        equippedExpertItemInfos.Clear();
        for (int i = 0; i < equippedExpertItems.Length; i ++){
            // Ids of None, and ids missing from the database, add nothing, so the info list can be
            // shorter than the slot array and its positions need not match the slots.
            if (equippedExpertItems.Length > i && equippedExpertItems[i].itemId != ExpertItemId.None){
                foreach (ExpertItemInfo info in expertItemInfos){
                    if (info.itemId == equippedExpertItems[i].itemId){
                        equippedExpertItemInfos.Add(info);
                        break;
                    }
                }
            }
        }

        _readyExpertItemInfos.Clear();
        foreach (ExpertItemInfo info in expertItemInfos){
            if (info.ready){
                _readyExpertItemInfos.Add(info);
            }
        }
    }

    public MGExpertItem_UI_Selector[] uiSelectors;
    
    [Tooltip("Database")]
    public ExpertItemInfo[] expertItemInfos;
    Dictionary<ExpertItemId,ExpertItemInfo> _expertItemInfoDic;
    /// <summary>
    /// Built on first read, so a later change to expertItemInfos only shows up after an explicit
    /// BuildInfoDic call.
    /// </summary>
    public Dictionary<ExpertItemId,ExpertItemInfo> expertItemInfoDic {
        get {
            if (_expertItemInfoDic == null){
                BuildInfoDic();
            }

            return _expertItemInfoDic;
        }
    }

    public void BuildInfoDic(){
        _expertItemInfoDic = new Dictionary<ExpertItemId, ExpertItemInfo> ();
        foreach (ExpertItemInfo info in expertItemInfos){
            // Dictionary.Add throws on a duplicate itemId, so each id must appear only once in the
            // database.
            _expertItemInfoDic.Add(info.itemId, info);
        }
    }

    public const int MAX_EQUIP_SLOTS = 2;
    public const int RARITY_COUNT = 4;

	[Header("ITEM SETTINGS")]
	public float missileBarrageBaseDmg = 30;
	public static float chanceMult = 1;
	public static float dmgPercPerRarity = 1;
    public static Color[] rarityColors = new Color[]{
        new Color( 0.9f, 0.9f, 0.9f ),
        new Color( 0f, 0.9f, 0.1f ),
        new Color( 1f, 0.7f, 0.2f ),
        new Color( 1f, 0.5f, 1f )
    };
	public Sprite missileBarrageSprite;
	public Transform prefabPiercingLaser;
	public MGLaser piercingLaser;
	public Transform prefabSpinShield;
	public GameObject spinShield;

	static MGExpertItemManager _instance;
	/// <summary>
	/// This getter is the only place _instance is set, so the first access instantiates the
	/// Resources prefab.
	/// </summary>
	public static MGExpertItemManager instance {
		get {
			if (_instance == null)
				_instance = Instantiate(
					Resources.Load<GameObject>("ExtraObjects/ExpertItemManager")
				).GetComponent<MGExpertItemManager>();

			return _instance;
		}
	}

	void Awake(){
		// Keeps the manager across scene loads so the equipped items persist.
		DontDestroyOnLoad( gameObject );
	}

    void Start(){
        // Uses the debug hotkey's selectors only when that object exists and has at least one
        // selector.
        if (MGDebugHotkey.instance != null && MGDebugHotkey.instance.expertItemSelectors.Length > 0){
            SetUiSelectors( MGDebugHotkey.instance.expertItemSelectors );
        }
    }

    /// <summary>
    /// Each selector takes the slot of its index, a "-" option followed by the database's names,
    /// the rarities in enum order, and shows the item equipped in its slot.
    /// </summary>
    public void SetUiSelectors( MGExpertItem_UI_Selector[] selectors ){
        uiSelectors = selectors;
        // Option 0 is the "-" entry, so database entry i appears as option i+1; for example, the
        // third info is option 3.
        List<Dropdown.OptionData> opsName = new List<Dropdown.OptionData>{ new Dropdown.OptionData("-") };
        foreach (ExpertItemInfo info in expertItemInfos){
            opsName.Add(new Dropdown.OptionData(info.itemName));
        }
        List<Dropdown.OptionData> opsRarity = new List<Dropdown.OptionData>();
        foreach (ExpertItemRarity rarity in Enum.GetValues(typeof(ExpertItemRarity))){
            opsRarity.Add(new Dropdown.OptionData(rarity.ToString()));
        }
        for (int i = 0; i < selectors.Length; i ++){
            selectors[i].index = i;
            selectors[i].SetDDs(opsName, opsRarity);
            selectors[i].SetItem(equippedExpertItems[i].itemId, equippedExpertItems[i].rarity);
        }
    }

	public int ItemIdToIndex( ExpertItemId id ){
		// A linear search that returns the first database position holding the id, or -1 when the
		// id is absent.
		int index = -1;
		for (int i = 0; i < expertItemInfos.Length; i ++){
			if (expertItemInfos[i].itemId == id){
				index = i;
				break;
			}
		}
		return index;
	}

	public void FirePiercingLaser(float hpPercPerSec, float width = 1, bool burn = false){
		// Spawned on first use and reused afterwards; MGAttachTransform keeps it on the player's
		// position.
		if (piercingLaser == null){
			piercingLaser = PoolUtils.Spawn<MGLaser>(prefabPiercingLaser, Player.Instance.transform.position, Player.Instance.transform.rotation);
			MGAttachTransform att = piercingLaser.gameObject.GetOrAddComponent<MGAttachTransform>();
			att.target = Player.Instance.transform;
			att.position = true;
		}

		// Each call zeroes dps, so the laser runs on hpPercPerSec alone, and sets bossMult to 0.1.
		piercingLaser.dps = 0;
		piercingLaser.hpPercPerSec = hpPercPerSec;
		piercingLaser.bossMult = 0.1f;
		piercingLaser.line.widthMultiplier = width;
		piercingLaser.gameObject.SetActive(true);
		// Restarts the Open state from its start, so repeated calls replay the opening.
		piercingLaser.anim.Play("Open", -1, 0);
	}
	public void StopPiercingLaser(){
		if (piercingLaser != null){
			// Only plays Close and clears isFiring; the laser object stays active and is reused by
			// the next FirePiercingLaser.
			piercingLaser.anim.Play("Close", -1, 0);
            piercingLaser.isFiring = false;
		}
	}

	public void ActivateSpinShield(int numShields){
		// Follows the same spawn-once pattern as the laser, and every call resets the shield count
		// before activating.
		if (spinShield == null){
			spinShield = PoolUtils.Spawn(prefabSpinShield, Player.Instance.transform.position, Quaternion.identity).gameObject;
			MGAttachTransform att = spinShield.gameObject.GetOrAddComponent<MGAttachTransform>();
			att.target = Player.Instance.transform;
			att.position = true;
		}

		spinShield.GetComponent<MGSpinShield>().SetNumShields(numShields);
		spinShield.SetActive(true);
	}

	public void StopSpinShield(){
		if (spinShield != null)
			spinShield.SetActive(false);
	}

    [ContextMenu("Test Descriptions")]
    public void TestDescs(){
        // Skips empty slots, since ExpertItem.info looks the id up in the dictionary, which throws
        // for an id the database lacks.
        foreach (ExpertItem item in equippedExpertItems){
            if (item.itemId != ExpertItemId.None)
                MGDebug.Log(DevId.Syvaza, "Item desc of " + item.info.itemName + ": " + item.description);
        }
    }

    public ExpertItemId[] localizeTestItems;

    [ContextMenu("Test Gen Localize Text")]
    public void TestGenLocalizeText() {
        string locJson = "";
        string locLines = "";
        foreach (ExpertItemInfo info in readyExpertItemInfos) {
            // An empty localizeTestItems means all ready items, otherwise only the listed ids are
            // used. Each item yields RARITY_COUNT keys, for example ei_amplifier0 through
            // ei_amplifier3 for Amplifier, so descFormats needs that many entries.
            if (localizeTestItems.Length == 0 || localizeTestItems.Contains<ExpertItemId> (info.itemId)) {
                for (int i = 0; i < RARITY_COUNT; i++) {
                    locJson += "{\"key\":\"ei_" + info.itemId.ToString ().ToLower () + i + "\",\"value\":\"" + ReplaceDescFormat (info.descFormats[i]) + "\"},\n";
                    locLines += "ei_" + info.itemId.ToString ().ToLower () + i + " " + ReplaceDescFormat (info.descFormats[i]) + "\n";
                }
            }
        }
        Debug.Log (locJson);
        Debug.Log (locLines);
    }

    private string ReplaceDescFormat (string descFormat) {
        // Codes are numbered by their order in descCodes, among those present, not by their order
        // in the text. For example, "{d}s then {c0}" becomes "{1}s then {0}" because {c0} is
        // checked first.
        int id = 0;
        foreach (string code in ExpertItemInfo.descCodes) {
            if (descFormat.Contains (code)) {
                descFormat = descFormat.Replace (code, "{" + id + "}");
                id++;
            }
        }
        return descFormat;
    }
}

#region ============== ITEM STRUCT ==============
/// <summary>
/// Pairs a slot's item id with its rarity; all values come from the info the manager's dictionary
/// holds for the id, picked by rarity tier.
/// </summary>
[Serializable]
public struct ExpertItem {
    public ExpertItemId itemId;
    [RarityColor]
    public ExpertItemRarity rarity;
    
    public string description {
        get {
            // Delegates to the info's GetDescription for this rarity.
            return info.GetDescription (rarity);
        }
    }
    
    public ExpertItemInfo info {
        get {
            // Throws KeyNotFoundException for an id absent from the database, and reading it
            // creates the manager if none exists yet.
            return MGExpertItemManager.instance.expertItemInfoDic [itemId];
        }
    }

    /// <summary>
    /// The id must be among the info's conditions, since GetCondition yields null otherwise.
    /// </summary>
    public float GetConditionFloat (ExpertItem_ConditionId id) {
        return info.GetCondition (id).values.FloatValue (rarity);
    }

    public int GetConditionInt (ExpertItem_ConditionId id) {
        return info.GetCondition (id).values.IntValue (rarity);
    }

    public float GetEffectFloat (ExpertItem_EffectId id) {
        return info.GetEffect (id).values.FloatValue (rarity);
    }

    public int GetEffectInt (ExpertItem_EffectId id) {
        return info.GetEffect (id).values.IntValue (rarity);
    }

    public float checkInterval {
        get {
            return info.GetTieredFloatValue(rarity, info.checkInterval);
        }
    }

    public float cooldown {
        get {
            return info.GetTieredFloatValue(rarity, info.cooldown);
        }
    }

    public float cooldownMax {
        get {
            return info.GetTieredFloatValue(rarity, info.cooldownMax);
        }
    }

	public float duration{
		get{
			return info.GetTieredFloatValue(rarity, info.duration);
		}
	}

    public int loops {
        get {
            return info.GetTieredIntValue(rarity, info.loops);
        }
    }
}
#endregion

#region ============= INFO STRUCT ==============
/// <summary>
/// Database entry for one item: its naming, per-rarity description formats, apply and trigger
/// conditions, effects, targeting and rarity-tiered timing values.
/// </summary>
[Serializable]
public class ExpertItemInfo {
    public bool ready;
    public string _itemName = "Bullet Buffer";
    public string itemName {
        get { return _itemName; }
    }
    public string itemNameLoc = "txt_name_item";
    [PreviewSprite]
    public Sprite icon;
    public ExpertItemId itemId = ExpertItemId.Amplifier;
    [Tooltip("c0 = condition 0, c1 = condition 1, c2 = condition 2, e0 = effect 0, d = duration, cd = cooldown, cdm = cooldown max, ci = check interval, ls = loops")]
    public string[] descFormats = new string[MGExpertItemManager.RARITY_COUNT];

    private string[] descriptions = new string[MGExpertItemManager.RARITY_COUNT];

    [Tooltip("On triggered, if a condition fails, revokes all applied effects.")]
    public bool revokeOnFailCond;
    [Tooltip("Can only trigger once.")]
    public bool triggerOnce;
	[Tooltip("Maximum wave multiplier.")]
	public int waveMultMax = 10;
    [Tooltip("Conditions to apply this item.")]
    public ExpertItem_ConditionInfo[] applyConditions;
    [Tooltip("Conditions to trigger this item.")]
    public ExpertItem_ConditionInfo[] conditions;
    [Tooltip("Effects to be applied on item trigger.")]
    public ExpertItem_EffectInfo[] effects;

    public ExpertItem_TargetType targetType;
    public ExpertItem_TargetsId targets;

    public ExpertItem_FloatValues cooldown;

    [Tooltip("If greater than 0, defines the range that cooldown will be randomized between (cooldown and cooldownMax).")]
    public ExpertItem_FloatValues cooldownMax;

    public ExpertItem_FloatValues duration;

    public ExpertItem_IntValues loops;

    public ExpertItem_FloatValues checkInterval;

    public float GetTieredFloatValue (ExpertItemRarity rarity, ExpertItem_FloatValues values) {
        // The tier is the rarity's integer value. An empty array gives 0, and a missing tier falls
        // back to entry 0; for example, with array {2, 3}, tier 1 gives 3 and tier 3 gives 2.
        int tier = (int) rarity;
        if (values.array.Length == 0) {
            return 0;
        } else if (values.array.Length > tier) {
            return values.array[tier];
        } else {
            return values.array[0];
        }
    }

    public int GetTieredIntValue (ExpertItemRarity rarity, ExpertItem_IntValues values) {
        // Uses the same fallback as the float version: an empty array gives 0, and a tier past the
        // end gives entry 0.
        int tier = (int) rarity;
        if (values.array.Length == 0) {
            return 0;
        } else if (values.array.Length > tier) {
            return values.array[tier];
        } else {
            return values.array[0];
        }
    }

    public ExpertItem_ConditionInfo GetCondition (ExpertItem_ConditionId cId) {
        // The first match wins, and the result is null when no condition has the id.
        foreach (ExpertItem_ConditionInfo info in conditions) {
            if (info.id == cId) {
                return info;
            }
        }
        return null;
    }

    public ExpertItem_EffectInfo GetEffect (ExpertItem_EffectId eId) {
        foreach (ExpertItem_EffectInfo info in effects) {
            if (info.id == eId) {
                return info;
            }
        }
        return null;
    }

    /// <summary>
    /// The order matters, because ReplaceDescFormat numbers placeholders by their position in this
    /// array.
    /// </summary>
    public static string[] descCodes = new string[]{
        "{c0}", "{c1}", "{c2}", "{e0}", "{d}", "{cd}", "{cdm}", "{ci}", "{ls}"
    };

    public string DecodeDescParam (string code, int rarity) {
        // Indexes arrays by rarity directly, with no tier fallback, so each array used needs an
        // entry per rarity. Timing floats get one decimal, so 3 becomes "3.0", loops use plain
        // ToString, and an unknown code gives an empty string.
        switch (code) {
            case "{c0}":
                return this.conditions[0].values.array[rarity];
            case "{c1}":
                return this.conditions[1].values.array[rarity];
            case "{c2}":
                return this.conditions[2].values.array[rarity];
            case "{e0}":
                return this.effects[0].values.array[rarity];
            case "{d}":
                return this.duration.array[rarity].ToString ("F1");
            case "{cd}":
                return this.cooldown.array[rarity].ToString ("F1");
            case "{cdm}":
                return this.cooldownMax.array[rarity].ToString ("F1");
            case "{ci}":
                return this.checkInterval.array[rarity].ToString ("F1");
            case "{ls}":
                return this.loops.array[rarity].ToString ();
            default:
                return "";
        }
    }

    public string GetDescription (ExpertItemRarity rarity) {
        return null;
    }
}

#endregion

[Serializable]
public class ExpertItem_Effect_Multiplier {
    public ExpertItem_Effect_MultiplierId id;
    public float multiplier = 1;
}

[Serializable]
public class ExpertItem_FloatValues {
    public float[] array;

    /// <summary>
    /// params lets tiers be written inline, for example new ExpertItem_FloatValues(1f, 1.5f, 2f,
    /// 3f) for four rarities.
    /// </summary>
    public ExpertItem_FloatValues(params float[] array){
        this.array = array;
    }
}

[Serializable]
public class ExpertItem_IntValues {
    public int[] array;

    public ExpertItem_IntValues (params int[] array) {
        this.array = array;
    }
}
