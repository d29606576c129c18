/*
 * Shows progress by passing (1 - p) * barWidth to SetRight, or to SetLeft when useRight is off, on
 * a stretched RectTransform. The getter inverts that formula. Start takes barWidth from the fill's
 * current width when it was left at 0, and TweenProgress animates the property linearly.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MGProgressBar_HStretch : MonoBehaviour
{
    public float barWidth;
    public RectTransform fill;
    public Text txtPercentage;
    public bool useRight = true;

    void Start()
    {
        if (barWidth == 0f)
        {
            barWidth = fill.sizeDelta.x;
        }
    }

    public float progress
    {
        get
        {
            // Inverse of the setter: with barWidth 200 and a right value of 50, progress reads
            // (200 - 50) / 200 = 0.75.
            return (barWidth - (useRight ? fill.GetRight() : fill.GetLeft())) / barWidth;
        }
        set
        {
            if (useRight)
            {
                fill.SetRight((1f - value) * barWidth);
            }
            else
            {
                fill.SetLeft((1f - value) * barWidth);
            }
            if (txtPercentage != null)
            {
                // Uses the raw value, so the label can go below 0% or above 100% if the caller
                // passes such values.
                txtPercentage.text = Mathf.CeilToInt(value * 100f) + "%";
            }
        }
    }

    Tween twnProg;
    public void TweenProgress(float from, float to, float duration)
    {
        MGUtils.KillTween(twnProg);

        progress = from;
        twnProg = DOTween.To(() => progress, x => progress = x, to, duration).SetEase(Ease.Linear);
    }
}
