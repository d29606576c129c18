/*
 * Shows a 0 to 1 progress value in one of two ways. With useScale, it scales the fill image on x;
 * otherwise it sets fillAmount and copies it to the sub-fills. Either way it can update a
 * percentage label and slide an indicator along barWidth. TweenProgress animates this same
 * property linearly.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class MGProgressBar : MonoBehaviour
{
    public float barWidth;
    public Transform indicator;
    public bool useScale;

    public Image imgBg;
    public Image imgFill;
    public Image[] subFills;
    public Text txtPercentage;

    /// <summary>
    /// The getter reads back the clamped value stored on the fill, so it never leaves 0..1 even
    /// after an out-of-range set.
    /// </summary>
    public float progress
    {
        get
        {
            if (useScale)
            {
                return imgFill.transform.localScale.x;
            }
            else
            {
                return imgFill.fillAmount;
            }
        }
        set
        {
            if (useScale)
            {
                imgFill.transform.localScale = new Vector3(Mathf.Clamp(value, 0f, 1f), 1f, 1f);
                if (txtPercentage != null)
                {
                    // Rounds up, so 0.421 is shown as 43%.
                    txtPercentage.text = Mathf.CeilToInt(imgFill.transform.localScale.x * 100f) + "%";
                }
            }
            else
            {
                imgFill.fillAmount = Mathf.Clamp(value, 0f, 1f);
                if (txtPercentage != null)
                {
                    txtPercentage.text = Mathf.CeilToInt(imgFill.fillAmount * 100f) + "%";
                }

                if (subFills != null)
                {
                    foreach (Image subFill in subFills)
                    {
                        subFill.fillAmount = imgFill.fillAmount;
                    }
                }
            }
            if (indicator != null)
            {
                // Uses the unclamped value, so 1.2 with barWidth 100 puts the indicator at x 120
                // while the fill stops at full.
                indicator.localPosition = new Vector3(value * barWidth, 0f);
            }
        }
    }

    Tween twnProg;
    public void TweenProgress(float from, float to, float duration)
    {
        MGUtils.KillTween(twnProg);

        // Killing the old tween first stops two tweens writing progress at once. Setting from
        // first makes the animation start there whatever the bar showed before.
        progress = from;
        twnProg = DOTween.To(() => progress, x => progress = x, to, duration).SetEase(Ease.Linear);
    }

    public void KillTween()
    {
        MGUtils.KillTween(twnProg);
    }
}
