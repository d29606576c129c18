using UnityEngine;

/// <summary>
/// Inspector attribute: shows a preview of the sprite field.
/// </summary>
public class PreviewSpriteAttribute : PropertyAttribute
{
}
