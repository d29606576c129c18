/*
 * Base for animation components. Play copies loops into _loops and calls _Play, which counts one
 * loop down per call while the count is positive, so -1 is never counted down. target defaults to
 * this object's own transform, and Stop does nothing at this level.
 */
using UnityEngine;
using DG.Tweening;

public class MGAnimBase : MonoBehaviour {

    public MGAnimEvent owner;

    public bool loop;

    [Tooltip("-1 for infinite loop.")]
    public int loops;

    protected int _loops;

    public Transform target;

    protected virtual void Awake() {
        if(target == null) {
            target = transform;
        }
    }

    protected virtual void Start() {}

    protected virtual void Update() {}

    public virtual void Play() {
        _loops = loops;
        _Play();
    }

    protected virtual void _Play() {
        if(_loops > 0) {
            _loops--;
        }
    }

    public virtual void Stop(bool kill = false) {}
    
}
