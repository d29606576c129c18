/*
 * Restores normal time scale at start and sets "NewGame" to 1 if it is 0 or missing. ShakeCamera
 * shakes this object's position and calls Player.Instance.Invisiable. ResetAllData wipes
 * PlayerPrefs and then sets "Begin" to 1.
 */
using DG.Tweening;
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    Transform mTransform;

    private void Awake()
    {
        mTransform = transform;
    }

    void Start()
    {
        Time.timeScale = 1;
        if (PlayerPrefs.GetInt("NewGame", 0) == 0)
        {
            PlayerPrefs.SetInt("NewGame", 1);
        }
    }

    public void ShakeCamera()
    {
        // DOTween shake lasting 1 second, with strength 0.5, vibrato 10, randomness 90 and no
        // snapping.
        mTransform.DOShakePosition(1, 0.5f, 10, 90, false);
        Player.Instance.Invisiable();
    }

    public bool resetData;
    bool succsess;
    void ResetAllData()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("Begin",1);
    }
}
