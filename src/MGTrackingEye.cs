/*
 * Keeps the eye at radius from its parent's position, pointed toward the player; the direction is
 * measured from the eye's current position, not from the parent's.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MGTrackingEye : MonoBehaviour
{
    public float radius = .2f;
    public Transform eye;
    
    void Update()
    {
        if (eye != null && Player.Instance != null)
            eye.position = eye.parent.position + (Player.Instance.transform.position - eye.position).normalized * radius;
    }
}
