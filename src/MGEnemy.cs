using UnityEngine;

public class MGEnemy : Enemy {
    public Vector3 autoMoveSpeed;       // enemies that are not attached to the spawner
    public MGSpawner parentSpawner;     // for dying

    /// <summary>
    /// Hides the base Awake with an empty body.
    /// </summary>
    protected new void Awake(){
    }

    /// <summary>
    /// Hides the base method rather than overriding it, so the spawner penalty applies only when
    /// called through an MGEnemy reference.
    /// </summary>
    public new void Des(){
        base.Des();

        if (parentSpawner != null){
            parentSpawner.ApplyDeathPenalty();
        }
    }

    /// <summary>
    /// Only moves when a nonzero speed is set; the base Update is hidden and not called.
    /// </summary>
    protected new void Update(){
        if (autoMoveSpeed != Vector3.zero)
            transform.position += autoMoveSpeed * Time.deltaTime;
    }
}
