// Replacement of UniBulletHell's timer: the delta time bullets and shot delays run on, zero while paused.
using UnityEngine;

public class UbhTimer : MonoBehaviour
{
    static UbhTimer _instance;

    static UbhTimer()
    {
        EngineHost.Resetting += () => _instance = null;
    }

    public static UbhTimer Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<UbhTimer>();
                if (_instance == null)
                {
                    _instance = new GameObject("UbhTimer").AddComponent<UbhTimer>();
                }
            }
            return _instance;
        }
    }

    bool _Pausing;

    public float DeltaTime
    {
        get { return _Pausing ? 0f : Time.deltaTime; }
    }

    public void Pause()
    {
        _Pausing = true;
    }

    public void Resume()
    {
        _Pausing = false;
    }
}
