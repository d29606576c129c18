/*
 * On screens taller than 1.8 times their width, sets every listed canvas scaler to match width
 * only, so the UI scales to the screen's width.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FitScreenManager : MonoBehaviour {
    public List<CanvasScaler> listCanvas;

    private void Start() {
        if ((float) Screen.height / Screen.width > 1.8f) {
            for (int i = 0; i < listCanvas.Count; i++) {
                listCanvas [i].matchWidthOrHeight = 0;
            }
        }
    }
}
