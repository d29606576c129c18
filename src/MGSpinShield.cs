/*
 * Activates the first numShields entries of shields and hides the rest, so a count of 0 or less
 * hides all of them.
 */
using UnityEngine;

public class MGSpinShield : MonoBehaviour
{
    public GameObject[] shields;

    public int numShields = 2;
    public void SetNumShields(int num)
    {
        numShields = num;
        for (int i = 0; i < shields.Length; i++)
        {
            shields[i].SetActive(i < numShields);
        }
    }
}
