/*
 * While grabbed, drags the player toward host each frame and keeps the chain's end on the player.
 * Grab, CancelGrab and Spawn switch between the tentacle visual, the chain and the hidden state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MGTentacle : MonoBehaviour
{
    public Enemy root;
    public bool grabbed;
    public float pullSpeed = 4;
    public Transform host;
    public GameObject oriTentacle;
    public MGChain chain;

    Vector3 dir;

    // Update is called once per frame
    void Update()
    {
        if (grabbed)
        {
            dir = (host.position - Player.Instance.transform.position).normalized;
            // Moves pullSpeed units per second; at 4 and 60 fps that is about 0.067 units per
            // frame.
            Player.Instance.transform.position += dir * (pullSpeed * Time.deltaTime);
            chain.lastNode.position = Player.Instance.transform.position;
        }
    }

    public void Grab()
    {
        // Repeated Grab calls have no effect.
        if (!grabbed)
        {
            grabbed = true;
            chain.gameObject.SetActive(true);
            oriTentacle.SetActive(false);
        }
    }

    public void CancelGrab()
    {
        grabbed = false;
        chain.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    public void Spawn()
    {
        gameObject.SetActive(true);
        grabbed = false;
        chain.gameObject.SetActive(false);
        oriTentacle.SetActive(true);
        // Spawn also restores the root enemy's health to its maximum.
        root.health = root.maxHp;
    }

}
