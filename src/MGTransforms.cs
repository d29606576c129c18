/*
 * Applies localScale to every listed transform whenever the value changes between frames.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MGTransforms : MonoBehaviour
{
    public Transform[] transforms;

    public Vector3 localScale;
    /// <summary>
    /// Starts at zero, so any non-zero localScale is applied on the first Update.
    /// </summary>
    Vector3 _localScale;

    void Update()
    {
        if (_localScale != localScale)
            UpdateProperties();
    }

    public void UpdateProperties()
    {
        _localScale = localScale;
        foreach (var t in transforms)
            t.localScale = _localScale;
    }
}
