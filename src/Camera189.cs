/*
 * Enlarges the orthographic view on screens taller than 1.8 times their width, and publishes the
 * final size to ItemManager.
 */
using UnityEngine;

public class Camera189 : MonoBehaviour
{
    //Component
    public Camera cameraGameplay;


    private void Awake()
    {
        if ((float)Screen.height / Screen.width > 1.8f)
            cameraGameplay.orthographicSize = 6.4f * Screen.height / 1280f / (Screen.width / 720f);
        ItemManager.sizeYCamera = cameraGameplay.orthographicSize;
    }
}
