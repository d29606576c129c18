/*
 * Holds every skin variant of one ship and leaves only the chosen one active. Init runs once, from
 * Awake or ChangeSkin: it loads the saved skin index, activates that skin, and sets isUI and
 * shipIndex on every skin. Each load calls Relink, which points the chosen skin's attach targets,
 * evolve animator and laser containers at objects the controller holds by index. Intro, explosion
 * and evolve calls go to the current skin, and an editor tool copies sprite-glow setups from
 * another controller's skins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MGShipSkinController : MonoBehaviour {
    public int shipIndex;
    public GameObject[] relink_AttachExistance;
    public MGArrayGameObject[] relink_LaserContainers;
    public Animator[] evolveAnims;
    public const float UI_EVOLVE_OUT_DELAY = 4f;

    public static MGShipSkinController currentUIShipSkinCtrl;

    public PlayerController playerCtrl;
    public bool isUI;
    public MGShipSkin[] skins;
    int skinIndex;
    bool isInited;
    const string SKIN_PATH = "ShipSkins/";

    private void Awake() {
        Init();
    }

    #region RELINK
    /// <summary>
    /// Pairs the skin's attach slots with relink_AttachExistance by index, so the controller array
    /// must be at least as long as the skin's; null slots are skipped. The evolve animator is
    /// picked by the animEvent's evolveAnimIndex, and lasers come from
    /// relink_LaserContainers[skinIndex], which therefore needs an entry for every skin.
    /// </summary>
    public void Relink(int skinIndex) {
        var skin = skins[skinIndex];

        for (int i = 0; i < skin.relink_AttachExistance.Length; ++i) {
            if (skin.relink_AttachExistance[i] != null) {
                skin.relink_AttachExistance[i].target = relink_AttachExistance[i];
            }
        }

        if (evolveAnims.Length > 0) {
            if (skin.animEvent == null) {
                skin.animEvent = skin.GetComponentInChildren<MGSpaceshipAnimEvent>(true);
            }
            skin.animEvent.evolveAnim = evolveAnims[skin.animEvent.evolveAnimIndex];
        }

        if (relink_LaserContainers.Length > 0) {
            skin.laserContainers = relink_LaserContainers[skinIndex].gameObjects;
        }
    }
    #endregion

    /// <summary>
    /// Shows skin skinIndex, hides the others and links it to the ship; an unforced call for the
    /// current skin does nothing.
    /// </summary>
    public void LoadSkin(int skinIndex, bool forced) {
        if (this.skinIndex == skinIndex && !forced) {
            return;
        }
        for (int i = 0; i < skins.Length; ++i) {
            if (skins[i] != null) {
                skins[i].gameObject.SetActive(i == skinIndex);
            }
        }
        Relink(skinIndex);
    }

    [ContextMenu("Load Owned Skins")]
    public void LoadOwnedSkins() {
        // The skin this ship wears, saved under the key ItemManager reads into indexSkinSpaceship*.
        skinIndex = PlayerPrefs.GetInt("SkinActive" + shipIndex, 0);
        LoadSkin(skinIndex, true);
    }

    public void Init() {
        // Lets both Awake and ChangeSkin call Init while the saved skin is loaded only once.
        if (isInited) {
            return;
        }
        isInited = true;
        LoadOwnedSkins();
        foreach (var skin in skins) {
            if (skin != null) {
                skin.isUI = isUI;
                skin.shipIndex = shipIndex;
            }
        }
    }

    public void ChangeSkin(int index) {
        Init();

        // Forced so the skin is relinked even when it is already current; skinIndex changes
        // afterwards.
        LoadSkin(index, true);

        skinIndex = index;
    }

    public void PlayIntro() {
        // Only sets the current skin's root animator speed to 1; the skin's own PlayIntro is not
        // called.
        if (skins[skinIndex].anim != null) {
            skins[skinIndex].anim.speed = 1;
        }
    }

    public void Explode(bool rewind = false) {
        skins[skinIndex].Explode(rewind);
    }

    float maxVel = 10;
    float previous;
    float curVel;
    private void Update() {

    }

    #region Evolve
    /// <summary>
    /// Plays Evolve on the current skin and schedules Evolve_Out after UI_EVOLVE_OUT_DELAY (4 s).
    /// Stopping all of the skin's coroutines first restarts that timer on a repeat call, but it
    /// also ends the skin's own DelayIntro or rewind coroutines.
    /// </summary>
    public void PlayEvolveIntro() {
        skins[skinIndex].ActivateEvolve();
        skins[skinIndex].StopAllCoroutines();
        skins[skinIndex].StartCoroutine(DelayStopEvolveIntro());
    }

    IEnumerator DelayStopEvolveIntro() {
        yield return new WaitForSeconds(UI_EVOLVE_OUT_DELAY);
        skins[skinIndex].anim.Play("Evolve_Out", -1, 0);
        skins[skinIndex].DeactivateEvolve();
    }
    #endregion

    void OnEnable() {
        // Only UI controllers register, and the last one enabled wins.
        if (isUI) {
            currentUIShipSkinCtrl = this;
        }
    }

    /// <summary>
    /// Matches skins with copyFrom by index, so this array needs at least as many entries. For each
    /// pair it finds or adds the glow group at the same relative path, replaces each glow object at
    /// its matching path with a fresh clone from the source, then rescans the group and copies its
    /// properties.
    /// </summary>
    [ContextMenu("Copy Sprite Glows")]
    public void CopySpriteGlows() {
        if (copyFrom != null) {
            for (int i = 0; i < copyFrom.skins.Length; ++i) {
                skins[i].spriteGlowGroup = skins[i].transform.Find(copyFrom.skins[i].spriteGlowGroup.transform.GetPathToParent(copyFrom.skins[i].transform)).gameObject.GetOrAddComponent<MGSpriteGlowGroup>();
                foreach (var spriteGlow in copyFrom.skins[i].spriteGlowGroup.spriteGlows) {
                    var path = spriteGlow.transform.parent.GetPathToParent(copyFrom.skins[i].transform);
                    var t = skins[i].transform.Find(path + "/" + spriteGlow.name);
                    if (t != null) {
                        // DestroyImmediate, as Destroy is deferred and not allowed in edit mode.
                        DestroyImmediate(t.gameObject);
                    }
                    // The clone goes under the parent path; if that parent does not exist here,
                    // that glow is skipped.
                    t = skins[i].transform.Find(path);
                    if (t != null) {
                        Instantiate(spriteGlow.gameObject, t).name = spriteGlow.name;
                    }
                }
                skins[i].spriteGlowGroup.FindAllSpriteGlows();
                skins[i].spriteGlowGroup.CopyProperties(copyFrom.skins[i].spriteGlowGroup);
            }
        }
    }

    public MGShipSkinController copyFrom;
}
