/*
 * Animates one ship skin. Awake gathers the enabled child animators so SetSpeed and the intro can
 * act on them together. Outside UI, DelayIntro turns the lasers off and freezes those animators
 * until GameManager's countMove reaches 2, then PlayIntro restarts them with an optional alpha
 * flash. Explode throws physics-driven clones of the dead pieces that shrink over explodeDuration;
 * for a rewind it records them in an MGTimeBodyGroup, plays them backward after 0.75 seconds, and
 * polls each frame to restore the ship once rewinding ends. FlashMult drives the alpha of overlays
 * that GenFlash builds, and useFlashImg picks sprites or UI images.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using SpriteGlow;

public class MGShipSkin : MonoBehaviour {
    #region CONST
    public const float EVOLVE_L3_BRIGHTNESS_ACTIVE = 1f;
    public const float EVOLVE_L3_SHINE_INACTIVE = 0.4f;

    #endregion
    public int shipIndex;
    public MGSpriteGlowGroup spriteGlowGroup;

    public GameObject[] laserContainers;
    public bool isUI;
    public ParticleSystem muzzle;
    public Animator anim;
    public GameObject[] deactivateOnDes;
    /// <summary>
    /// Templates cloned by Explode; the templates stay where they are, and each clone only copies
    /// their world position and lossy scale.
    /// </summary>
    public GameObject[] deadExpPieces;
    public float expGrav;
    public MGSpaceshipAnimEvent animEvent;
    /// <summary>
    /// Enabled Animators under anim's object, filled once in Awake; SetSpeed, PlayIntro and
    /// DelayIntro scale or toggle all of them.
    /// </summary>
    List<Animator> anims;
    public int evolveLevel { get { return -1; } }
    /// <summary>
    /// Explode reads [0] and [1] as a torque magnitude range and picks the sign at random, so the
    /// array needs at least two entries.
    /// </summary>
    public float[] expTorque = new float[] { 2f, 3f };
    public float expForce = 4f;

    /// <summary>
    /// Paired by index with the controller's relink_AttachExistance in MGShipSkinController.Relink.
    /// </summary>
    [Header("RELINK")]
    public MGAttachExistance[] relink_AttachExistance;

    /// <summary>
    /// One speed for the root animator, every collected child animator and the evolve animator
    /// linked through animEvent; 0 pauses them all and 1 is normal speed.
    /// </summary>
    public void SetSpeed(float spd) {
        if (anim != null) {
            anim.speed = spd;
        }
        if (anims != null) {
            foreach (Animator anim in anims) {
                anim.speed = spd;
            }
        }
        if (animEvent != null && animEvent.evolveAnim != null) {
            animEvent.evolveAnim.speed = spd;
        }
    }

    protected virtual void Awake() {
        if (anim != null) {
            // The list is only built while empty, so the child scan runs once. Disabled animators
            // are left out, so later enable loops never switch on an animator that started
            // disabled.
            if (anims == null || anims.Count == 0) {
                var anims_all = anim.gameObject.GetComponentsInChildren<Animator>();
                anims = new List<Animator>();
                foreach (var anim in anims_all) {
                    if (anim.enabled) {
                        anims.Add(anim);
                    }
                }

                // This lookup sits inside the anim check, so animEvent stays unassigned when anim
                // is null.
                if (animEvent == null) {
                    animEvent = GetComponentInChildren<MGSpaceshipAnimEvent>();
                }
            }
        }
    }

    protected virtual void Start() {
        if (anim != null) {
            anim.SetBool("IsUI", isUI);
        }

        // OnEnable runs before Start and has already turned the lasers on if countMove is 2 or
        // more; below that, non-UI skins wait in DelayIntro instead.
        if (!isUI && GameManager.Instance.countMove < 2) {
            StartCoroutine(DelayIntro());
        }
    }

    /// <summary>
    /// Assigned in OnEnable, so it refers to the most recently enabled skin.
    /// </summary>
    public static MGShipSkin instance;
    Tween twnFlash;
    public const float explodeDuration = 1.5f;
    MGTimeBodyGroup tbg;
    /// <summary>
    /// Kept so a new PlayTimeRewind can stop the previous coroutines before starting fresh ones.
    /// </summary>
    Coroutine corRewind, corCheckRewind;

    [Header("Ghost")]
    public MGSpriteRendererGroup srGroupGhost;

    [Header("FLASHES")]
    public Material flashMat;
    [SerializeField]
    [Range(0f, 1f)]
    [Tooltip("Flash multiplier.")]
    private float flashMult = 0f;
    public bool useFlashImg;
    public List<SpriteRenderer> flashes;
    public List<UnityEngine.UI.Image> flashesImg;
    public List<SpriteRenderer> baseSRs;
    public List<UnityEngine.UI.Image> baseIMGs;

    /// <summary>
    /// When forced, this restarts Intro_2 on the first child Animator found; otherwise it
    /// re-enables the animators that DelayIntro froze. flashDur picks the flash: 0 sets alpha 0 at
    /// once, a positive value fades 0 to 1 with ease-in, and a negative value jumps to 1 and fades
    /// to 0 over its absolute value, so -0.5 fades out in half a second. onFlashEnd runs only when
    /// a tween completes, so it never runs for 0.
    /// </summary>
    public virtual void PlayIntro(bool forced = false, float flashDur = 0f, System.Action onFlashEnd = null) {
        if (forced) {
            Debug.Log("BBBBBBBBBBB");
            GetComponentInChildren<Animator>().Play("Intro_2", -1, 0);
        } else {
            if (anims != null) {
                foreach (var anim in anims) {
                    anim.enabled = true;
                }
            }
        }
        // Acts only when the list selected by useFlashImg has overlays; the running flash tween is
        // killed first so two tweens never write the alpha at once.
        if ((!useFlashImg && flashes != null && flashes.Count > 0) || (useFlashImg && flashesImg != null && flashesImg.Count > 0)) {
            MGUtils.KillTween(twnFlash);
            if (flashDur == 0f) {
                FlashMult = 0f;
            } else if (flashDur > 0f) {
                FlashMult = 0f;
                // The tween reads and writes through FlashMult, so every step updates all
                // overlays.
                twnFlash = DOTween.To(() => FlashMult, x => FlashMult = x, 1f, flashDur).SetEase(Ease.InQuad).OnComplete(() => {
                    if (onFlashEnd != null) {
                        onFlashEnd();
                    }
                });
            } else if (flashDur < 0f) {
                FlashMult = 1f;
                twnFlash = DOTween.To(() => FlashMult, x => FlashMult = x, 0f, -flashDur).OnComplete(() => {
                    if (onFlashEnd != null) {
                        onFlashEnd();
                    }
                });
            }
        }
    }

    protected virtual void OnEnable() {
        // Each enable makes this skin the static instance and plays the ship-switch sound.
        instance = this;
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_SHIPSWITCH);

        // Lasers that DelayIntro switched off come back on here when the skin is enabled again
        // after countMove has reached 2.
        if (GameManager.Instance != null && GameManager.Instance.countMove >= 2 && !isLasersActivated) {
            ActivateLasers(true);
        }

        if (spriteGlowGroup != null) {
            if (evolveLevel == 3) {
                spriteGlowGroup.BrightnessMult = EVOLVE_L3_BRIGHTNESS_ACTIVE;
            } else {
                spriteGlowGroup.BrightnessMult = 0f;
            }
        }
    }

    /// <summary>
    /// Starts true, so OnEnable leaves the lasers alone until ActivateLasers(false) runs.
    /// </summary>
    bool isLasersActivated = true;
    /// <summary>
    /// Toggles every non-null container and records the state that OnEnable checks.
    /// </summary>
    public void ActivateLasers(bool isOn) {
        isLasersActivated = isOn;
        if (laserContainers != null) {
            foreach (var laserContainer in laserContainers) {
                if (laserContainer != null) {
                    laserContainer.SetActive(isOn);
                }
            }
        }
    }

    /// <summary>
    /// Lasers go off at once. After waiting two times the current deltaTime (about 0.033 s at 60
    /// fps), the animators are disabled, then the coroutine polls roughly every frame until
    /// countMove reaches 2 and plays the unforced intro.
    /// </summary>
    IEnumerator DelayIntro() {
        ActivateLasers(false);

        yield return new WaitForSeconds(Time.deltaTime * 2);

        if (anims != null) {
            foreach (var anim in anims) {
                anim.enabled = false;
            }
        }

        while (GameManager.Instance.countMove < 2) {
            yield return new WaitForSeconds(Time.deltaTime);
        }
        PlayIntro();
    }

    /// <summary>
    /// Each non-null template is cloned, unparented at the template's world position and scale,
    /// given a Rigidbody2D, kicked by a random impulse and spin, and shrunk to 0.001 of its size
    /// over explodeDuration.
    /// </summary>
    public void Explode(bool rewind = false) {
        // The list is built only for a rewind; without one, each clone is destroyed when its scale
        // tween finishes.
        List<GameObject> pieces = null;
        if (rewind) {
            pieces = new List<GameObject>();
        }
        foreach (var deadPiece in deadExpPieces) {
            if (deadPiece != null) {
                var piece = Instantiate(deadPiece);
                if (rewind) {
                    pieces.Add(piece);
                }
                piece.SetActive(true);
                piece.transform.parent = null;
                piece.transform.position = deadPiece.transform.position;
                piece.transform.localScale = deadPiece.transform.lossyScale;
                var rb = piece.GetOrAddComponent<Rigidbody2D>();
                // Rewound pieces get Extrapolate interpolation; ordinary pieces get none.
                rb.interpolation = rewind ? RigidbodyInterpolation2D.Extrapolate : RigidbodyInterpolation2D.None;
                rb.gravityScale = expGrav;
                Vector3 randDir = new Vector3(MGUtils.GetRandomPosOrNeg(), MGUtils.GetRandomPosOrNeg());
                randDir.z += Random.Range(-20, 20);
                // The impulse is expForce scaled by a random factor from 0.7 to 1.
                rb.AddForce(randDir * expForce * Random.Range(0.7f, 1f), ForceMode2D.Impulse);
                // A coin flip picks the sign; with the defaults 2 and 3, torque lands in 2..3 or
                // -3..-2.
                rb.AddTorque(Random.value > 0.5f ? Random.Range(expTorque[0], expTorque[1]) : Random.Range(-expTorque[0], -expTorque[1]), ForceMode2D.Impulse);
                // For a rewind the shrunk piece is kept for playback; the null check skips a piece
                // that was already destroyed.
                piece.transform.DOScale(Vector3.one * 0.001f, explodeDuration).SetEase(Ease.InQuad).OnComplete(delegate () {
                    if (piece != null && !rewind) {
                        Destroy(piece.gameObject);
                    }
                });
            }
        }
        if (rewind) {
            PlayTimeRewind(pieces);
        }
    }
    /// <summary>
    /// Hides the animated body, attaches an MGTimeBody to each piece and records them as one group.
    /// DelayPlayRewind plays them backward 0.75 s later, and CheckTimeRewind shows the body again
    /// and clears the group. anim is dereferenced without a check, so it must be assigned.
    /// </summary>
    public void PlayTimeRewind(List<GameObject> pieces) {
        // The group component is added on the first rewind only and reused after that; this is
        // also the only point where MGTimeBody.SetDuration is called.
        if (tbg == null) {
            MGTimeBody.SetDuration(0.75f);
            tbg = gameObject.AddComponent<MGTimeBodyGroup>();
        }
        anim.gameObject.SetActive(false);
        MGTimeBody tb;
        var tbs = new List<MGTimeBody>();
        foreach (var piece in pieces) {
            tb = piece.AddComponent<MGTimeBody>();
            tbs.Add(tb);
        }
        tbg.SetBodies(tbs.ToArray());
        tbg.StartRecording();
        if (corRewind != null) {
            StopCoroutine(corRewind);
        }
        corRewind = StartCoroutine(DelayPlayRewind());

        if (corCheckRewind != null) {
            StopCoroutine(corCheckRewind);
        }
        corCheckRewind = StartCoroutine(CheckTimeRewind());
    }

    IEnumerator DelayPlayRewind() {
        yield return new WaitForSeconds(0.75f);
        tbg.PlayBackward(true);
    }

    IEnumerator CheckTimeRewind() {
        // Waits one frame, then re-launches itself while MGTimeBody.isPlayingRewind is set,
        // storing each new handle so PlayTimeRewind can stop the chain.
        yield return 0;

        if (!MGTimeBody.isPlayingRewind) {
            anim.gameObject.SetActive(true);
            tbg.Clear();
        } else {
            corCheckRewind = StartCoroutine(CheckTimeRewind());
        }
    }

    public void ActivateEvolve() {
        // Restarts the Evolve state from its first frame on all layers.
        anim.Play("Evolve", -1, 0);

        if (spriteGlowGroup != null) {
            if (evolveLevel == 3) {
                spriteGlowGroup.BrightnessMult = EVOLVE_L3_BRIGHTNESS_ACTIVE;
            }
        }
    }

    public void DeactivateEvolve() {
        if (spriteGlowGroup != null) {
            if (evolveLevel == 3) {
                spriteGlowGroup.BrightnessMult = EVOLVE_L3_BRIGHTNESS_ACTIVE;
            }
        }
    }

    /// <summary>
    /// Unlike OnEnable, this dereferences spriteGlowGroup without a null check, so one must be
    /// assigned.
    /// </summary>
    public void RefreshEvolveGlow() {
        if (evolveLevel == 3) {
            if (Player.Instance != null) {
                spriteGlowGroup.BrightnessMult = EVOLVE_L3_BRIGHTNESS_ACTIVE;
            }
        } else {
            spriteGlowGroup.BrightnessMult = 0f;
        }
    }

    /// <summary>
    /// Subclasses override this to push their references into Player; they call it in OnEnable
    /// before the base logic.
    /// </summary>
    public virtual void SetSkinProps() {

    }

    #region TOOL UNITY
    /// <summary>
    /// Creates the SRG Ghost child on first use, then refills its list with clones of the child
    /// SpriteRenderers that are not already on matSpriteAdd, each switched to that material.
    /// </summary>
    [ContextMenu("Build Ghost")]
    public void BuildGhost() {
        if (srGroupGhost == null) {
            srGroupGhost = new GameObject().AddComponent<MGSpriteRendererGroup>();
            srGroupGhost.gameObject.name = "SRG Ghost";
            srGroupGhost.transform.SetParent(transform);
            srGroupGhost.transform.ZeroToParent(true, true, true);
        }
        var srs_all = GetComponentsInChildren<SpriteRenderer>();
        srGroupGhost.srs.Clear();
        foreach (var sr in srs_all) {
            if (sr.sharedMaterial != MGMaterialLib.instance.matSpriteAdd) {
                var cloned = sr.Clone(srGroupGhost.transform);
                cloned.gameObject.name = sr.gameObject.name;
                srGroupGhost.srs.Add(cloned);
                cloned.sharedMaterial = MGMaterialLib.instance.matSpriteAdd;
            }
        }
    }

    /// <summary>
    /// Includes inactive children; the resulting order must line up with the controller's array,
    /// because Relink pairs them by index.
    /// </summary>
    [ContextMenu("Find Relink")]
    public void FindRelink() {
        relink_AttachExistance = GetComponentsInChildren<MGAttachExistance>(true);
    }

    /// <summary>
    /// The getter takes the first overlay's alpha, so it reflects tween and editor changes. The
    /// setter writes the value to every non-null overlay in the list selected by useFlashImg and
    /// iterates that list without a null check.
    /// </summary>
    public float FlashMult {
        get {
            if (!useFlashImg && flashes != null && flashes.Count > 0) {
                flashMult = flashes[0].color.a;
            } else if (useFlashImg && flashesImg != null && flashesImg.Count > 0) {
                flashMult = flashesImg[0].color.a;
            }
            return flashMult;
        }
        set {
            flashMult = value;
            if (!useFlashImg) {
                foreach (var flash in flashes) {
                    if (flash != null) {
                        flash.SetAlpha(flashMult);
                    }
                }
            } else {
                foreach (var flashImg in flashesImg) {
                    if (flashImg != null) {
                        flashImg.SetAlpha(flashMult);
                    }
                }
            }
        }
    }

    void OnValidate() {
        // Skipped on disabled objects; otherwise inspector edits to the slider reach the overlays
        // at once.
        if (!isActiveAndEnabled) {
            return;
        }
        RefreshProperties();
    }

    /// <summary>
    /// Returns early when the selected list is empty or missing, which keeps FlashMult's setter
    /// from iterating a null list.
    /// </summary>
    [ContextMenu("Refresh Properties")]
    public void RefreshProperties() {
        if (!useFlashImg) {
            if (flashes == null || flashes.Count == 0) {
                return;
            }
        }
        if (useFlashImg) {
            if (flashesImg == null || flashesImg.Count == 0) {
                return;
            }
        }
        // Passes the serialized field rather than the getter's value, so the inspector value
        // replaces the overlays' current alpha.
        FlashMult = flashMult;
    }

    /// <summary>
    /// Rebuilds the overlays. Old ones are removed, then each base renderer or image gets a child
    /// copy with flashMat at alpha 0. Sprite copies sort one order above their base.
    /// </summary>
    [ContextMenu("Gen Flash")]
    public void GenFlash() {
        if (flashMat == null) {
            return;
        }
        RemoveFlash();
        // Overlays are parented to their base, so local scale 1.02 makes each one 2% larger than
        // its base.
        var scale = Vector3.one * 1.02f;
        if (!useFlashImg) {
            // The old overlays were destroyed immediately just above, and the '[' name filter in
            // GetBaseSRs also keeps any "[Flash]" object out of the base list.
            GetBaseSRs();
            foreach (var sr in baseSRs) {
                var flash = new GameObject().AddComponent<SpriteRenderer>();
                flash.name = "[Flash] " + sr.name;
                flash.transform.SetParent(sr.transform);
                flash.transform.ZeroToParent(true, true);
                flash.transform.localScale = scale;
                flash.CopyFrom(sr);
                flash.sortingOrder++;
                flashes.Add(flash);
                flash.material = flashMat;
                flash.SetAlpha(0);
            }
        } else {
            GetBaseIMGs();
            foreach (var img in baseIMGs) {
                var flash = new GameObject().AddComponent<RectTransform>(img.rectTransform).gameObject.AddComponent<UnityEngine.UI.Image>(img);
                flash.name = "[Flash] " + img.name;
                flash.transform.SetParent(img.transform);
                flash.transform.ZeroToParent(true, true);
                flash.transform.localScale = scale;
                flashesImg.Add(flash);
                flash.material = flashMat;
                flash.SetAlpha(0);
            }
        }
    }

    /// <summary>
    /// Clears only the list selected by useFlashImg, destroying its overlays and replacing it with
    /// an empty list.
    /// </summary>
    [ContextMenu("Remove Flash")]
    public void RemoveFlash() {
        if (!useFlashImg) {
            if (flashes != null) {
                for (int i = 0; i < flashes.Count; ++i) {
                    if (flashes[i] != null) {
                        DestroyImmediate(flashes[i].gameObject);
                    }
                }
            }
            flashes = new List<SpriteRenderer>();
        } else {
            if (flashesImg != null) {
                for (int i = 0; i < flashesImg.Count; ++i) {
                    if (flashesImg[i] != null) {
                        DestroyImmediate(flashesImg[i].gameObject);
                    }
                }
            }
            flashesImg = new List<UnityEngine.UI.Image>();
        }
    }

    /// <summary>
    /// Collects active child SpriteRenderers except those named exactly "fire" or starting with
    /// "[", which excludes generated "[Flash]" overlays.
    /// </summary>
    [ContextMenu("Get Base SRs")]
    public void GetBaseSRs() {
        var srAll = GetComponentsInChildren<SpriteRenderer>();
        baseSRs = new List<SpriteRenderer>();
        foreach (var sr in srAll) {
            if (sr.name != "fire" && !sr.name.StartsWith("[")) {
                baseSRs.Add(sr);
            }

        }
    }

    /// <summary>
    /// Same filter as GetBaseSRs, applied to active child UI Images.
    /// </summary>
    [ContextMenu("Get Base IMGs")]
    public void GetBaseIMGs() {
        var imgAll = GetComponentsInChildren<UnityEngine.UI.Image>();
        baseIMGs = new List<UnityEngine.UI.Image>();
        foreach (var img in imgAll) {
            if (img.name != "fire" && !img.name.StartsWith("[")) {
                baseIMGs.Add(img);
            }
        }
    }
    #endregion
}
