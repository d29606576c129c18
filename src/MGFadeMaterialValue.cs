using DG.Tweening;
using UnityEngine;

[ExecuteInEditMode]
public class MGFadeMaterialValue : MonoBehaviour {
    public Material mat;
    public string propName = "_Progress";
    public float targetValue;
    public float dur;
    private Tween twn;

    /// <summary>
    /// Reads and writes the shared material directly, so every renderer using it sees the change.
    /// </summary>
    public float matVal {
        get {
            return mat.GetFloat(propName);
        }
        set {
            mat.SetFloat(propName, value);
        }
    }

    /// <summary>
    /// Restarts the tween on every enable, starting from the material's current value and not from
    /// a fixed start.
    /// </summary>
    void OnEnable() {
        MGUtils.KillTween(twn);
        twn = DOTween.To(() => matVal, x => matVal = x, targetValue, dur).SetEase(Ease.Linear);
    }

    /// <summary>
    /// A disabled fade stops where it is; the next enable starts it again.
    /// </summary>
    void OnDisable() {
        MGUtils.KillTween(twn);
    }

    public void SetVal(float val) {
        mat.SetFloat(propName, val);
    }
}
