/*
 * Keeps one set of glow settings and pushes it to every non-null SpriteGlowEffect in spriteGlows,
 * so a group of sprites shares one outline look. Each property setter stores its value in the
 * serialized field and copies it to the glows, while most getters first read the value back from
 * the first glow, so those getters need a non-empty array. RefreshProperties re-applies all stored
 * fields and is where OnValidate, SetProperties, CopyProperties, CreateLayers and the delayed
 * refresh after enabling all end up. The context-menu methods build the glow and renderer arrays,
 * either on existing sprites or on generated copy layers, and copy the setup across sibling ship
 * skins.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using SpriteGlow;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MGSpriteGlowGroup : MonoBehaviour
{
    /// <summary>
    /// Glow components that the settings are pushed to; setters skip null slots, but the reading
    /// getters use slot 0 directly.
    /// </summary>
    public SpriteGlowEffect[] spriteGlows;
    /// <summary>
    /// Renderers paired by index with spriteGlows; the glow setters do not read this array.
    /// </summary>
    public SpriteRenderer[] spriteRenderers;

    [Tooltip("Whether the outline should only be drawn outside of the sprite borders. Make sure sprite texture has sufficient transparent space for the required outline width.")]
    [SerializeField] bool drawOutside;
    /// <summary>
    /// Reading overwrites the field with the first glow's value before returning it.
    /// </summary>
    public bool DrawOutside { get { drawOutside = spriteGlows[0].DrawOutside; return drawOutside; }
        set
        {
            drawOutside = value;
            foreach (var glow in spriteGlows)
            {
                if (glow != null) glow.DrawOutside = drawOutside;
            }
        }
    }

    [Tooltip("Brightness multiplier.")][Range(0f, 1f)][SerializeField]
    float brightnessMult = 1;

    Tween twnBrightnessMult;
    /// <summary>
    /// Kills any running multiplier tween, then tweens BrightnessMult to `to` over dur seconds. A
    /// negative from, the default -1, starts at the current multiplier; a from of 0 or more is
    /// applied first, e.g. TweenBrightnessMult(0.5f, 1, 0) snaps to 0 and then rises to 1.
    /// </summary>
    public void TweenBrightnessMult(float dur, float to, float from = -1)
    {
        MGUtils.KillTween(twnBrightnessMult);
        if (from >= 0) BrightnessMult = from; else from = BrightnessMult;
        twnBrightnessMult = DOTween.To(() => BrightnessMult, x => BrightnessMult = x, to, dur);
    }

    public float passiveBrightness = 0.85f;

    /// <summary>
    /// Unlike the other getters this one returns the stored field. The setter scales the cached
    /// glowBrightness field, not each glow's current value: glowBrightness 2 with a multiplier of
    /// 0.5 gives each glow 1.
    /// </summary>
    public float BrightnessMult { get { return brightnessMult; }
        set
        {
            brightnessMult = value;
            foreach (var glow in spriteGlows)
            {
                if (glow != null) glow.GlowBrightness = glowBrightness * brightnessMult;
            }
        }
    }

    [Tooltip("Base color of the glow.")]
    [SerializeField] Color glowColor = Color.white;

    Tween twnGlowColor;
    /// <summary>
    /// Same pattern as TweenBrightnessMult, but the marker for no start value is default(Color),
    /// all channels zero, so a fully transparent black start cannot be passed explicitly.
    /// </summary>
    public void TweenGlowColor(float dur, Color to, Color from = default)
    {
        MGUtils.KillTween(twnGlowColor);
        if (from != default) GlowColor = from; else from = GlowColor;
        twnGlowColor = DOTween.To(() => GlowColor, x => GlowColor = x, to, dur);
    }

    public Color GlowColor { get { glowColor = spriteGlows[0].GlowColor; return glowColor; }
        set
        {
            glowColor = value;
            foreach (var glow in spriteGlows)
            {
                if (glow != null) glow.GlowColor = glowColor;
            }
        }
    }

    [Tooltip("The brightness (power) of the glow.")]
    [Range(1f, 10f)]
    [SerializeField]
    float glowBrightness = 2;

    public float GlowBrightness { get { glowBrightness = spriteGlows[0].GlowBrightness; return glowBrightness; }
        set
        {
            glowBrightness = value;
            foreach (var glow in spriteGlows)
            {
                if (glow != null) glow.GlowBrightness = glowBrightness;
            }
        }
    }

    [Tooltip("Width of the outline, in texels.")]
    [Range(0, 10)]
    [SerializeField]
    int outlineWidth = 1;
    public int OutlineWidth { get { outlineWidth = spriteGlows[0].OutlineWidth; return outlineWidth; }
        set
        {
            outlineWidth = value;
            foreach (var glow in spriteGlows)
            {
                if (glow != null) glow.OutlineWidth = outlineWidth;
            }
        }
    }

    [Tooltip("Threshold to determine sprite borders.")]
    [Range(0f, 1f)]
    [SerializeField]
    float alphaThreshold = 0.01f;
    public float AlphaThreshold { get { alphaThreshold = spriteGlows[0].AlphaThreshold; return alphaThreshold; }
        set
        {
            alphaThreshold = value;
            foreach (var glow in spriteGlows)
            {
                if (glow != null) glow.AlphaThreshold = alphaThreshold;
            }
        }
    }


    /// <summary>
    /// Inspector edits are applied only while the component is active and enabled; otherwise they
    /// wait for the delayed refresh in OnEnable.
    /// </summary>
    private void OnValidate()
    {
        if (!isActiveAndEnabled)
            return;

        RefreshProperties();
    }

    /// <summary>
    /// Source renderers for CreateLayers; when set, each one gets a generated child layer and the
    /// glows go on those children, not on the originals.
    /// </summary>
    public SpriteRenderer[] baseRenderers;

    [ContextMenu("Find All Sprite Renderers")]
    public void FindAllSpriteRenderers()
    {
        // Inactive children are included.
        spriteRenderers = gameObject.GetComponentsInChildren<SpriteRenderer>(true);
    }

    [ContextMenu("Add Glow To All")]
    public void AddSpriteGlowToAll()
    {
        // Rebuilds spriteGlows at the length of spriteRenderers, reusing a glow already on a
        // renderer's object, so the two arrays stay paired by index.
        spriteGlows = new SpriteGlowEffect[spriteRenderers.Length];
        for (int i = 0; i < spriteRenderers.Length; i++)
        {
            spriteGlows[i] = spriteRenderers[i].gameObject.GetOrAddComponent<SpriteGlowEffect>();
        }
    }

    [ContextMenu("Find All Glows")]
    public void FindAllSpriteGlows()
    {
        // Works the other way round from AddSpriteGlowToAll: starts from the glows found, inactive
        // ones included, and fills spriteRenderers from each glow's Renderer, index for index.
        spriteGlows = gameObject.GetComponentsInChildren<SpriteGlowEffect>(true);
        spriteRenderers = new SpriteRenderer[spriteGlows.Length];
        for (int i = 0; i < spriteGlows.Length; i++)
        {
            spriteRenderers[i] = spriteGlows[i].Renderer;
        }
    }

    [ContextMenu("Refresh Properties")]
    public void RefreshProperties()
    {
        if (spriteGlows == null || spriteGlows.Length == 0)
            return;

        // BrightnessMult is applied before GlowBrightness, so the last value written to each
        // glow's GlowBrightness here is the unscaled glowBrightness.
        BrightnessMult = brightnessMult;

        GlowColor = glowColor;
        GlowBrightness = glowBrightness;
        OutlineWidth = outlineWidth;
        AlphaThreshold = alphaThreshold;
        DrawOutside = drawOutside;
    }

    /// <summary>
    /// Writes all six fields directly without going through the property setters, then pushes them
    /// in one RefreshProperties call.
    /// </summary>
    public void SetProperties(float brightnessMult, Color glowColor, float glowBrightness, int outlineWidth, float alphaThreshold,
        bool drawOutside)
    {
        this.brightnessMult = brightnessMult;
        this.glowColor = glowColor;
        this.glowBrightness = glowBrightness;
        this.outlineWidth = outlineWidth;
        this.alphaThreshold = alphaThreshold;
        this.drawOutside = drawOutside;
        RefreshProperties();
    }

    /// <summary>
    /// Reads through the source's getters, so most values come from the source's first glow rather
    /// than its serialized fields, and the source needs at least one glow. skipColor keeps this
    /// group's own color.
    /// </summary>
    public void CopyProperties(MGSpriteGlowGroup from, bool skipColor = false)
    {
        brightnessMult = from.BrightnessMult;
        if (!skipColor) glowColor = from.GlowColor;
        glowBrightness = from.GlowBrightness;
        outlineWidth = from.OutlineWidth;
        alphaThreshold = from.AlphaThreshold;
        drawOutside = from.DrawOutside;
        RefreshProperties();
    }

    /// <summary>
    /// Gives each base renderer a nearly transparent copy as a child that carries the glow, so the
    /// original sprite ends up without a glow component.
    /// </summary>
    [ContextMenu("Create Layers")]
    public void CreateLayers()
    {
        //init var
        if (baseRenderers != null && baseRenderers.Length > 0)
        {
            // Clears the previous setup. A glow that has no matching index, or whose object is not
            // the matching base renderer's, is treated as a generated layer and its whole object
            // is destroyed; a glow sitting on the base renderer itself only loses the component.
            if (spriteGlows != null)
            {
                for (int i = 0; i < spriteGlows.Length; i++)
                {
                    if (spriteGlows[i] != null && (i >= baseRenderers.Length || spriteGlows[i].gameObject != baseRenderers[i].gameObject))
                        DestroyImmediate(spriteGlows[i].gameObject);
                    else if (spriteGlows[i] != null)
                        DestroyImmediate(spriteGlows[i]);
                        

                }
            }
            spriteGlows = new SpriteGlowEffect[baseRenderers.Length];
        }
        else
        {
            // With no base renderers assigned, the current glow objects become the base renderers
            // and lose their glow components; this branch needs spriteGlows to be set.
            baseRenderers = new SpriteRenderer[spriteGlows.Length];
            for (int i = 0; i < spriteGlows.Length; i++)
            {
                baseRenderers[i] = spriteGlows[i].GetComponent<SpriteRenderer>();
                DestroyImmediate(spriteGlows[i]);
            }
        }

        //try add new
        SpriteRenderer _sr;
        // spriteGlows has one slot per base renderer by now, so this array fits the loop below.
        spriteRenderers = new SpriteRenderer[spriteGlows.Length];
        for (int i = 0; i < baseRenderers.Length; i++)
        {
            // Each layer is a new object whose SpriteRenderer copies the base one and is then set
            // to near-zero alpha.
            _sr = new GameObject().AddComponent<SpriteRenderer>();
            _sr.CopyFrom(baseRenderers[i]);
            _sr.SetAlpha(0.004f);
            _sr.name = "[SpriteGlow] " + baseRenderers[i].name;
            _sr.transform.SetParent(baseRenderers[i].transform);
            _sr.transform.ZeroToParent(affectScale: true);
            // The copy is drawn one sorting step above the order it copied.
            _sr.sortingOrder++;
            _sr.gameObject.layer = 1;

            spriteGlows[i] = _sr.gameObject.AddComponent<SpriteGlowEffect>();
            spriteRenderers[i] = _sr;
        }
        // Pushes the stored settings onto the newly added glows.
        RefreshProperties();
    }

    /// <summary>
    /// Mirrors this skin's glow setup onto every other skin under the same MGShipSkinController,
    /// finding matching nodes by their transform path relative to each skin's root.
    /// </summary>
    [ContextMenu("Copy To Ohter Skins")]
    public void CopyGlowToOtherSkins()
    {
        var mgSkin = transform.GetComponentInParent<MGShipSkin>();
        // Runs only when this object sits inside a skin that has a glow group assigned.
        if (mgSkin == null || mgSkin.spriteGlowGroup == null)
            return;

        var controller = mgSkin.gameObject.GetComponentInParent<MGShipSkinController>();
        
        string _path, pathGlowGroup = mgSkin.spriteGlowGroup.transform.GetPathToParent(targetParent:mgSkin.transform, 100);

        // There are two modes. Without base renderers, the glow components themselves are added at
        // matching paths. With base renderers, each other skin gets its layers rebuilt by
        // CreateLayers.
        bool hasRendererAssign = !mgSkin.spriteGlowGroup.baseRenderers.IsNullOrEmpty();
        //copy nodes by path
        if (!hasRendererAssign)
        {
            foreach (var glow in mgSkin.spriteGlowGroup.spriteGlows)
            {
                _path = glow.transform.GetPathToParent(targetParent: mgSkin.transform, 100);
                int copiedCount = 0, skipped = 0;
                foreach (var otherSkin in controller.skins)
                {
                    if (otherSkin == mgSkin)
                        continue;

                    // A skin missing the node is counted as skipped and logged, and the loop moves
                    // on.
                    var node = otherSkin.transform.Find(_path);
                    if (node == null)
                    {
                        skipped++;
                        Debug.LogError("Skipped at skin: " + otherSkin.name);
                        continue;
                    }

                    node.gameObject.GetOrAddComponent<SpriteGlowEffect>();
                    copiedCount++;
                }

                MGDebug.Log(DevId.Syvaza, "Copied " + copiedCount + " glows" +
                    (skipped > 0 ? $"(skipped {skipped})" : "") + " at path: " + _path);
            }
        }
        
        foreach (var otherSkin in controller.skins)
        {
            if (otherSkin == mgSkin)
                continue;

            var glowGroupNode = otherSkin.transform.Find(pathGlowGroup);
            if (glowGroupNode == null)
            {
                Debug.LogError("Cannot find MGSpriteGlowGroup path for skin: " + otherSkin.name);
                continue;
            }

            // Adds a group where the path has none and makes it that skin's spriteGlowGroup.
            otherSkin.spriteGlowGroup = glowGroupNode.gameObject.GetOrAddComponent<MGSpriteGlowGroup>();            
            if (!hasRendererAssign) otherSkin.spriteGlowGroup.FindAllSpriteGlows();
            // Each skin keeps its own color; the other settings come from this skin's group.
            otherSkin.spriteGlowGroup.CopyProperties(mgSkin.spriteGlowGroup, skipColor: true);

            if (hasRendererAssign)
            {
                otherSkin.spriteGlowGroup.baseRenderers = new SpriteRenderer[mgSkin.spriteGlowGroup.baseRenderers.Length];
                    
                for (int i = 0; i < mgSkin.spriteGlowGroup.baseRenderers.Length; i++)
                {
                    _path = mgSkin.spriteGlowGroup.baseRenderers[i].transform.GetPathToParent(targetParent: mgSkin.transform, 100);
                    // The first SpriteRenderer found on the matching node or its children,
                    // inactive ones included, becomes the base renderer and takes the source's
                    // shared material.
                    otherSkin.spriteGlowGroup.baseRenderers[i] = otherSkin.transform.Find(_path).GetComponentInChildren<SpriteRenderer>(true);
                    otherSkin.spriteGlowGroup.baseRenderers[i].sharedMaterial = mgSkin.spriteGlowGroup.baseRenderers[i].sharedMaterial;

                }

                // Builds the layer copies, which are then refreshed with the settings copied
                // above.
                otherSkin.spriteGlowGroup.CreateLayers();
            }


        }
    }


    void OnEnable()
    {
        // Refreshes one frame later instead of inside OnEnable itself; yield return 0 waits a
        // single frame.
        StartCoroutine(DelayRefresh());   
    }

    IEnumerator DelayRefresh()
    {
        yield return 0;
        RefreshProperties();
    }
}
