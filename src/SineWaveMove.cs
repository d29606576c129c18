using UnityEngine;

/// <summary>
/// Moves its object forward along its up axis while swaying sideways on a sine wave.
/// </summary>
public class SineWaveMove : MonoBehaviour
{
    public float speed = 1f;
    public float amplitude = 0.5f;
    public float frequency = 1f;
    private float time;
    private float lastOffset;

    void OnEnable()
    {
        time = 0;
        lastOffset = 0;
    }

    void Update()
    {
        time += Time.deltaTime;
        float offset = Mathf.Sin(time * frequency * 2 * Mathf.PI) * amplitude;
        transform.position += transform.up * speed * Time.deltaTime + transform.right * (offset - lastOffset);
        lastOffset = offset;
    }
}
