using UnityEngine;

public class CheckingTouch : MonoBehaviour {
    public TextMesh title;
    public TextMesh content;
    public Collider2D boxButton;
    public SpriteRenderer clButton;
    bool check;
    // Use this for initialization
    void Start () {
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
                Color temp = Color.white;
                temp.a = 1;
                title.color = temp;
                content.color = temp;
                boxButton.enabled = true;
                clButton.color = temp;
            }
        }
        else
        {
            if (check == true)
            {
                check = false;
                Color temp = Color.white;
                temp.a = 0.3f;
                title.color = temp;
                content.color = temp;
                boxButton.enabled = false;
                clButton.color = temp;
            }
        }
    }
}
