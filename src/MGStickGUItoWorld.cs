/*
 * Each frame keeps this UI object on the screen point of a world target plus offset, as projected
 * by Camera.main, leaving its own z unchanged.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MGStickGUItoWorld : MonoBehaviour
{
    public Transform targetWorldObject;
    public Vector3 offset;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (targetWorldObject != null)
        {
            Vector3 tempScreenPos = Camera.main.WorldToScreenPoint(targetWorldObject.position + offset);
            // Writes the position only when the projected x or y differs.
            if (transform.position.x != tempScreenPos.x || transform.position.y != tempScreenPos.y)
            {
                transform.position = new Vector3(tempScreenPos.x, tempScreenPos.y, transform.position.z);
            }
        }
    }
}
