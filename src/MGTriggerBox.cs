/*
 * Invokes onTriggered when a 2D collider enters, but only if the entering object matches the tag
 * and name filters; an empty filter accepts any object.
 */
using UnityEngine;
using UnityEngine.Events;

public class MGTriggerBox : MonoBehaviour
{
    public string triggerTag;
    public string triggerName;
    public UnityEvent onTriggered;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (onTriggered == null)
            return;

        if (!string.IsNullOrEmpty(triggerTag) && collision.gameObject.tag != triggerTag)
            return;

        if (!string.IsNullOrEmpty(triggerName) && collision.gameObject.name != triggerName)
            return;

        onTriggered.Invoke();
    }
}
