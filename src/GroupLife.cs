using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// HUD of the endless lives left: one icon per life, and the count as text.
/// </summary>
public class GroupLife : MonoBehaviour
{
    public GameObject[] lifes = new GameObject[0];
    public Text txtLife;

    public void UpdateLife(int life)
    {
        for (int i = 0; i < lifes.Length; i++)
        {
            lifes[i].SetActive(i < life);
        }
        if (txtLife != null)
        {
            txtLife.text = life.ToString();
        }
    }
}
