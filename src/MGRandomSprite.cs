/*
 * Assigns a random sprite from sprites to the renderer each time the object is enabled.
 */
using UnityEngine;

public class MGRandomSprite : MonoBehaviour
{
    public Sprite[] sprites;
    public SpriteRenderer spriteRenderer;

    private void OnEnable() 
    {
        spriteRenderer.sprite = sprites.GetRandomELement();    
    }
}
