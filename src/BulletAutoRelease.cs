/*
 * Manages a parent of bullet children in one of two modes. With bull off, the object destroys
 * itself once it has no children. With bull on, it deactivates itself once no child is active and
 * reactivates every child when enabled again, so a pooled group reappears whole.
 */
using UnityEngine;

public class BulletAutoRelease : MonoBehaviour
{
    public bool bull;

    private Transform mTransform;

    private void Awake()
    {
        mTransform = transform;
    }

    private void Update()
    {
        if (mTransform.childCount == 0 && !bull)
        {
            Destroy(gameObject);
            return;
        }
        CheckChild();
    }

    public void CheckChild()
    {
        if (!bull) return;
        var anyChildActive = false;
        for (var i = 0; i < mTransform.childCount; i++)
        {
            if (mTransform.GetChild(i).gameObject.activeInHierarchy)
            {
                anyChildActive = true;
            }
        }

        if (!anyChildActive)
        {
            gameObject.SetActive(false);
        }
    }

    private void OnDisable()
    {
        if (!bull) return;
    }

    private void OnEnable()
    {
        if (!bull) return;
        for (var i = 0; i < mTransform.childCount; i++)
        {
            mTransform.GetChild(i).gameObject.SetActive(true);
        }
    }
}
