/*
 * Gives this object its own copy of the material on its renderer, so fading one instance does not
 * change others that share the material.
 */
using UnityEngine;

public class MGCloakingInstance : MGCloaking
{
    public Renderer targetRenderer;
    protected override void Awake()
    {
        base.Awake();
        if (targetRenderer == null)
        {
            targetRenderer = gameObject.GetComponent<Renderer>();
        }
        if (targetRenderer != null)
        {
            this.mat = targetRenderer.material = new Material(this.mat);
        }
    }
}
