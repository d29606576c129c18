using UnityEngine;

/// <summary>
/// Auto disable it's gameObject when it's lifetime reachs zero.
/// </summary>
public class AutoDisable : MonoBehaviour
{
    // If -1 or less, this object will never be disabled
    public float lifeTime = -1f;

    float currentLifeTime = -1f;

    protected virtual void Awake()
    { }

    protected virtual void Start()
    { }

    protected virtual void Update()
    {
        // Above 0 the timer counts down. Between -1 and 0 it has expired, so the object is
        // disabled once and the timer reset. At -1 or below it is idle.
        if (currentLifeTime > 0f)
        {
            currentLifeTime -= Time.deltaTime;
        }
        else if (currentLifeTime > -1f)
        {
            currentLifeTime = -1f;
            gameObject.SetActive(false);
        }
    }

    protected virtual void OnDisable()
    {
        currentLifeTime = -1f;
    }

    protected virtual void OnEnable()
    {
        // Every enable restarts the countdown. A lifeTime of 0 disables the object on its first
        // Update.
        currentLifeTime = lifeTime;
    }

    /// <summary>
    /// Takes effect immediately, replacing any countdown already running.
    /// </summary>
    public virtual void SetLifeTime(float lifeTime)
    {
        this.lifeTime = lifeTime;
        currentLifeTime = this.lifeTime;
    }
}
