/*
 * Tiles a line material to a length and scrolls it each frame. When useMatInstance is set, Awake
 * gives the renderer its own copy so the scrolling stays local.
 */
using UnityEngine;

public class MGSimpleLineScroller : MonoBehaviour
{
	public Material mat;
	public bool useMatInstance;
	public Renderer ren;
	public float textureScrollSpeed = 8f;
	public float textureLengthScale = 3f;
	public float distance = 4f;

	void Awake()
	{
		if (useMatInstance)
		{
			mat = new Material(mat);
			ren.material = mat;
		}
	}

	void Update()
	{
		UpdateMat();
	}

	/// <summary>
	/// Exposed in the context menu so the tiling can be applied from the editor.
	/// </summary>
	[ContextMenu("Update Material")]
	public void UpdateMat()
	{
		if (mat == null)
		{
			return;
		}
		if (textureLengthScale > 0)
		{
			// The texture repeats distance / textureLengthScale times; the defaults give 4 / 3,
			// about 1.33 repeats. A scale of zero or less leaves the tiling unchanged.
			mat.mainTextureScale = new Vector2(distance / textureLengthScale, 1);
		}
		if (textureScrollSpeed != 0)
		{
			mat.mainTextureOffset -= new Vector2(Time.deltaTime * textureScrollSpeed, 0f);
		}
	}
}
