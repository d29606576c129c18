/*
 * Invokes a UnityEvent when the object entering this trigger is matchObject. With matchPlayer set
 * and no object assigned, the player's object is looked up on the first entry and kept.
 */
using UnityEngine;
using UnityEngine.Events;

public class MGOnTriggerEnter2D : MonoBehaviour
{
    public UnityEvent onTriggerEnter2D;
    public GameObject matchObject;
    public bool matchPlayer;

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (matchPlayer && matchObject == null)
        {
            matchObject = Player.Instance.gameObject;
        }

        if (collision.gameObject != matchObject)
            return;

        if (onTriggerEnter2D != null)
        {
            onTriggerEnter2D.Invoke();
        }
    }
}
