/*
 * Every frame, rescales the Text's font from the size captured in Awake by the screen size.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 画面サイズの変化に合わせフォントサイズを調整するクラス
/// </summary>
[RequireComponent(typeof(Text))]
public class UbhAutoScaleText : MonoBehaviour
{
	Text _Text;

	float _OrgFontSize;

	void Awake()
	{
		_Text = GetComponent<Text>();
		_OrgFontSize = _Text.fontSize;
	}

	void Update()
	{
		float width = Screen.width / 600.0f;
		float height = Screen.height / 450.0f;
		// Landscape scales by height/450, otherwise by width/600; e.g. 1200x900 gives 2, so 14
		// becomes 28.
		float scale = Screen.height < Screen.width ? height : width;
		_Text.fontSize = (int)(_OrgFontSize * scale);
	}
}
