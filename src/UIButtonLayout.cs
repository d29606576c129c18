/*
 * Enlarges its object by saleRate while the pointer hovers over it and returns it to unit scale on
 * exit.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class UIButtonLayout : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public float saleRate = 1.08f;
    Transform mTrans;
    Vector3 scale;
    // Use this for initialization
    void Start()
    {
        // Z stays at 1, and saleRate is read only here, so later changes to it have no effect.
        scale.Set(saleRate, saleRate, 1);
        mTrans = this.gameObject.transform;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        mTrans.localScale = scale;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        mTrans.localScale = Vector3.one;
    }
}
