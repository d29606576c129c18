/*
 * Counts frames in unscaled time and, about once a second, stores their rate in frameRate, shared
 * through the static instance.
 */
using UnityEngine;

/// <summary>
/// Measures the frame rate over the last second.
/// </summary>
public class FPS_CSharp : MonoBehaviour
{
    public static FPS_CSharp instance;
    public float frameRate = 60;
    private int frames;
    private float timeLeft = 1f;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        frames++;
        timeLeft -= Time.unscaledDeltaTime;
        if (timeLeft <= 0)
        {
            // Divides by the real time elapsed, overshoot included: 60 frames with timeLeft at
            // -0.02 gives 60 / 1.02, about 58.8.
            frameRate = frames / (1f - timeLeft);
            frames = 0;
            timeLeft = 1f;
        }
    }
}
