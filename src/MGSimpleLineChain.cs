/*
 * Draws a line segment between each pair of consecutive nodes, plus a closing segment from the
 * last node back to the first when loop is set. It also scrolls a shared material's texture.
 * ExecuteInEditMode makes Update run in the editor as well, so the chain stays current while it is
 * being edited.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MGSimpleLineChain : MonoBehaviour
{
    /// <summary>
    /// One renderer is needed per segment: nodes.Length - 1, or nodes.Length when looping.
    /// </summary>
    public LineRenderer[] lrs;
    public Transform[] nodes;
	public bool loop = true;
	public float textureScrollSpeed = 10f;
	public Material scrollMat;
	public bool autoRefresh = true;

	void Update()
	{
		if (autoRefresh)
		{
			Refresh();
		}
	}

	void Connect(Transform from, Transform to, LineRenderer lr)
	{
		// A missing or inactive endpoint hides its segment; activeSelf ignores the state of
		// parents.
		if (from == null || to == null || !from.gameObject.activeSelf || !to.gameObject.activeSelf)
		{
			// Enabled is checked before it is written, so the property is not set every frame.
			if (lr.enabled)
			{
				lr.enabled = false;
			}
			return;
		}
		if (!lr.enabled)
		{
			lr.enabled = true;
		}
		lr.SetPosition(0, from.position);
		lr.SetPosition(1, to.position);
	}

    public void Refresh()
    {
        if (nodes != null && nodes.Length > 1)
        {
            for (int i = 0; i < nodes.Length - 1; i++)
            {
                Connect(nodes[i], nodes[i + 1], lrs[i]);
            }

            if (loop)
            {
                Connect(nodes[nodes.Length - 1], nodes[0], lrs[nodes.Length - 1]);
            }
        }

        if (scrollMat != null)
		{
			// At speed 10 and 60 fps the offset drops by about 0.167 per frame, on every renderer
			// sharing scrollMat.
			scrollMat.mainTextureOffset -= new Vector2(Time.deltaTime * textureScrollSpeed, 0f);
		}
    }
}
