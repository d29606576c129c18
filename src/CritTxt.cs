/*
 * SetText shows the text with a leading "!", floats it up one unit over 0.7 seconds, and then
 * returns the object to the pool through PoolUtils.Despawn.
 */
using UnityEngine;
using DG.Tweening;
public class CritTxt : MonoBehaviour {
    Transform mTransform;
    private void Awake()
    {
        mTransform = transform;
    }
    public void SetText(string txt)
    {
        GetComponent<TextMesh>().text = "!"+txt;
        mTransform.DOMoveY(mTransform.position.y + 1f, 0.7f).OnComplete(EndShow);
    }
    void EndShow()
    {
        PoolUtils.Despawn(mTransform);
    }
}
