/*
 * Turns vertical sync off on enable, since Unity ignores targetFrameRate while vSyncCount is set,
 * and then applies frameRate.
 */
using UnityEngine;

public class MGFrameRateLimit : MonoBehaviour {
    public int frameRate = 60;

    private void OnEnable() {
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = frameRate;
    }
}
