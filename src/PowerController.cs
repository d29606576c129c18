using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// HUD of the ship's power level, counted from 1 (bullet level 0 shows 1).
/// </summary>
public class PowerController : SingletonGame<PowerController>
{
    public Text txtPower;

    void Start()
    {
        UpdateText();
    }

    public void UpdateText()
    {
        if (txtPower != null && PlayerController.Instance != null)
        {
            txtPower.text = (PlayerController.Instance.levelBull + 1).ToString();
        }
    }
}
