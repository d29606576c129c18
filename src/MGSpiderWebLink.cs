/*
 * Each frame, stretches every line renderer from its own position to the player, and skips frames
 * when no player instance exists.
 */
using UnityEngine;

public class MGSpiderWebLink : MonoBehaviour
{
    public LineRenderer[] lrs;

    private void Update()
    {
        if (PlayerController.Instance != null)
        {
            var endPos = PlayerController.Instance.transform.position;
            foreach (LineRenderer lr in lrs)
            {
                lr.SetPosition(0, lr.transform.position);
                lr.SetPosition(1, endPos);
            }
        }
    }
}
