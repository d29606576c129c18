/*
 * Chooses a background material at Start and scrolls its main texture every frame, horizontally
 * when vez is set, otherwise vertically, optionally scaling to the view when UbhManager requests
 * fitting.
 */
using UnityEngine;

/// <summary>
/// 背景オフセット用クラス
/// </summary>
public class UbhBackground : UbhMonoBehaviour
{
	[SerializeField]
	private float		_Speed		= 0.1f;

	private const string TEX_OFFSET_PROPERTY = "_MainTex";
	private Vector2 _Offset = Vector2.zero;
	public  Material[] mater;
    public bool vez;

    MeshRenderer mMeshRenderer;
	void Awake()
	{
		mMeshRenderer	= GetComponent<MeshRenderer>();
    }
    void Start()
	{
		UbhManager ubhManager = FindObjectOfType<UbhManager>();
		if (ubhManager != null)
		{
			if (ubhManager._ScaleToFit)
			{
				Vector2 lowerRight = Camera.main.ViewportToWorldPoint(new Vector2(1, 1)) * 2;
				this.transform.localScale = lowerRight;
			}
		}

		// Every third level uses the first material; others pick one at random.
		if (GameManager.levelScene % 3 == 0)
		{
			mMeshRenderer.material = mater[0];
		}
		else
		{
			mMeshRenderer.material = mater[Random.Range(0, mater.Length)];
		}
	}

	float x;
	float y;
	void Update()
	{
		if (vez)
		{
			// Repeat wraps the offset into [0,1); e.g. time 12 at speed 0.1 gives 0.2.
			x = Mathf.Repeat(Time.time * _Speed, 1);
			_Offset.y = 0;
			_Offset.x = x;
			this.renderer.sharedMaterial.SetTextureOffset(TEX_OFFSET_PROPERTY, _Offset);
		}
		else
		{
			y = Mathf.Repeat(Time.time * _Speed, 1);
			_Offset.x = 0;
			_Offset.y = y;
			this.renderer.sharedMaterial.SetTextureOffset(TEX_OFFSET_PROPERTY, _Offset);
		}
	}
}
