/*
 * Each frame mirrors ItemManager.isDrag onto a panel of two texts and a button. While the flag is
 * true, the title, content and button sprite are fully opaque and the button collider is enabled.
 * While it is false, they drop to 30% alpha and the collider is disabled.
 */
using UnityEngine;

public class CheckingTouch : MonoBehaviour {
    public TextMesh title;
    public TextMesh content;
    public Collider2D boxButton;
    public SpriteRenderer clButton;
    /// <summary>
    /// Holds the state last applied to the visuals, so colours and the collider are only rewritten
    /// when isDrag changes.
    /// </summary>
    bool check;
    // Use this for initialization
    void Start () {
		// Seeded opposite to the current flag so the first UpdateColor call sees a change and
		// applies the matching look.
		if(ItemManager.isDrag == true)
        {
            check = false;
        }
        else
        {
            check = true;
        }
	}
	
	// Update is called once per frame
	void Update () {
        UpdateColor();
	}

    void UpdateColor()
    {
        if (ItemManager.isDrag == true)
        {
            if (check == false)
            {
                check = true;
                Color color = Color.white;
                color.a = 1;
                title.color = color;
                content.color = color;
                boxButton.enabled = true;
                clButton.color = color;
            }
        }
        else
        {
            if (check == true)
            {
                check = false;
                Color color = Color.white;
                color.a = 0.3f;
                title.color = color;
                content.color = color;
                boxButton.enabled = false;
                clButton.color = color;
            }
        }
    }
}
