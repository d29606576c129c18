/*
 * Drives a solid background overlay: it fills imgBG from typed 0–255 channel values and toggles
 * that overlay against the other canvas groups.
 */
using UnityEngine;
using UnityEngine.UI;

public class MGGreenScreen : MonoBehaviour {
    public CanvasGroup cg;
    public InputField txtColorHex;
    public InputField txtColorR;
    public InputField txtColorG;
    public InputField txtColorB;
    public Image imgBG;
    public CanvasGroup[] others;

    public void SetColor() {
        // Each field must parse as a number, and 0, 255, 0 becomes the color (0, 1, 0).
        imgBG.color = new Color(float.Parse(txtColorR.text) / 255, float.Parse(txtColorG.text) / 255, float.Parse(txtColorB.text) / 255);
    }

    public void OnToggle(bool isOn) {
        cg.alpha = isOn ? 1 : 0;
        foreach(CanvasGroup c in others) {
            c.alpha = isOn ? 0 : 1;
        }
    }
}
