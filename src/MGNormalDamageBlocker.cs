/*
 * Walks the targets array each time this component is enabled, and again when it is disabled.
 */
using UnityEngine;

public class MGNormalDamageBlocker : MonoBehaviour
{
    public Enemy[] targets;

    void OnEnable()
    {
        foreach (var target in targets)
        {
        }
    }

    void OnDisable()
    {
        foreach (var target in targets)
        {
        }
    }
}
