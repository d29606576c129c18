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
    /// Overrides the base method, so the death path also puts the spawner's penalty on.
    /// </summary>
    public override void Des(){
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
