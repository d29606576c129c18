/*
 * Each frame, and also in edit mode, sizes a box collider to span from this object to target. It
 * also points an optional line renderer and beam animator at the target. The collider is disabled
 * while there is no target or the box's world x scale is zero.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MGBoxCol2DLine : MonoBehaviour
{
    public LineBeamAnimator lba;
    public LineRenderer lr;
    public BoxCollider2D box;
    public Transform target;
    public float width = 0.5f;

    private float length;

    void Start()
    {
        if (box == null)
            box = GetComponent<BoxCollider2D>();
    }

    void Update()
    {
        UpdateLine();
    }

    public void UpdateLine()
    {
        if (box != null && 
            target != null && 
            box.transform.lossyScale.x != 0f)
        {
            if (lba != null)
            {
                lba.endObj = target;
            }

            if (lr != null)
            {
                lr.SetPosition(0, transform.position);
                lr.SetPosition(1, target.position);
            }

            if (!box.enabled)
                box.enabled = true;

            Vector3 endPoint = target.position - box.transform.position;

            // Dividing by the world x scale converts the world distance into the collider's local
            // units. For example, a distance of 4 at scale 2 gives a size of 2.
            length = endPoint.magnitude / box.transform.lossyScale.x;

            box.transform.LookAt2D(target);

            box.size = new Vector2(length, width);
            // A centre offset of half the length makes the box start at this object and extend
            // along its local x axis.
            box.offset = new Vector2(length * 0.5f, 0);
        }
        else
        {
            if(box != null && box.enabled)
                box.enabled = false;
        }
    }

}
