/*
 * Shows a pooled text that rises distance units and fades to clear over duration, then despawns
 * itself when the fade completes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

//float up text and fade out when initiated
public class MGFloatUpText : MonoBehaviour {
    public Text text;
    private Tween twnPos;
    private Tween twnAlpha;

    public void Float(string str, float duration = 2, float distance = 100) {
        text.text = str;
        // Stopping earlier tweens and resetting position and alpha lets a reused instance start
        // cleanly.
        MGUtils.KillTween(twnPos);
        MGUtils.KillTween(twnAlpha);
        text.transform.localPosition = Vector3.zero;
        text.SetAlpha(1);
        twnPos = text.transform.DOLocalMoveY(distance, duration);
        Color c = text.color;
        c.a = 0;
        twnAlpha = text.DOColor(c, duration).OnComplete(() => {
            PoolUtils.Despawn(transform);
        });
    }
}
