/*
 * Spawns jet planes from this object on a repeating timer. The first pass comes startDelay after
 * enable, and no more than maxPlanes planes are kept alive. Each pass either plays the "Spawn"
 * animation, whose event is expected to call ActualSpawn, or calls ActualSpawn directly when no
 * Animator is set. ActualSpawn takes a plane from the pool, copies hp and turn rates onto it, and
 * sends it after the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MGJetSpawner : MonoBehaviour {
    public static MGJetSpawner instance; // to be readily accessed by MGJetTargets

    public Animator anim;

    public float startDelay = 1.5f;
    public float maxHp = 50;
    public float normalTurnRate = 1;
    public float snapTurnRate = 60;


    public List<MGJetTarget> jetTargets = new List<MGJetTarget>();
    public Transform prefabJetPlane;


    /// <summary>
    /// Extra roll in degrees, applied around z to this object's rotation, for each spawned plane.
    /// </summary>
    public float rotOffset = 180;

    public float[] spawnInterval = new float[] { 3.0f, 5.0f };

    public int maxPlanes = 4;
    public List<MGJetPlane> planes = new List<MGJetPlane>();

    private void Awake() {
        instance = this;
    }

    private void OnEnable() {
        StartCoroutine(DelayStart());
    }

    IEnumerator DelayStart() {
        yield return new WaitForSeconds(startDelay);
        StartSpawn();
    }

    public void StartSpawn() {
        StartCoroutine(SpawnLoop());
    }
    
    IEnumerator SpawnLoop() {
        // A pass with maxPlanes planes out spawns none; the next pass tries again.
        if (planes.Count < maxPlanes)
            Spawn();
        yield return new WaitForSeconds(spawnInterval.GetRandomWithin());
        // Each pass starts a fresh coroutine instead of looping, so the cycle keeps going while
        // the object is active.
        StartCoroutine(SpawnLoop());
    }

    public void Spawn() {
        if (anim == null) {
            ActualSpawn();
            return;
        }
        // A normalizedTime of 0 restarts the clip from its start even if it is already mid-play.
        anim.Play("Spawn", -1, 0);
    }

    // event
    public void ActualSpawn() {
        MGJetPlane jp = PoolUtils.Spawn<Transform>(prefabJetPlane, transform.position, transform.rotation * Quaternion.Euler(0, 0, rotOffset)).GetComponent<MGJetPlane>();

        jp.enemy.maxHp = maxHp;
        jp.enemy.hp = jp.enemy.maxHp;
        jp.normalTurnRate = normalTurnRate;
        jp.snapTurnRate = snapTurnRate;
        jp.spawner = this;

        // Planes take themselves off this list when disabled, which frees room under maxPlanes.
        planes.Add(jp);

        jp.Spawn(Player.Instance.transform);
    }

}
