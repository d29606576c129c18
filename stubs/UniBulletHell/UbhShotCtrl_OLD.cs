// Replacement of UniBulletHell's shot controller (project "_OLD" fork): fires its ShotInfo list in order, waiting each _AfterDelay, looping while _Loop; with _StartOnAwake it starts by itself _StartOnAwakeDelay after its object is switched on, and stops when switched off.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UbhShotCtrl_OLD : MonoBehaviour
{
    [System.Serializable]
    public class ShotInfo
    {
        public UbhBaseShot_OLD _ShotObj;
        public float _AfterDelay;
    }

    public bool _StartOnAwake = true;
    public float _StartOnAwakeDelay = 1f;
    public bool _Loop = true;
    public List<ShotInfo> _ShotList = new List<ShotInfo>();

    bool _Shooting;

    public void StartShotRoutine()
    {
        if (_Shooting || _ShotList == null || _ShotList.Count == 0)
        {
            return;
        }
        StartCoroutine(ShotCoroutine());
    }

    public void StopShotRoutine()
    {
        StopAllCoroutines();
        _Shooting = false;
    }

    void OnEnable()
    {
        if (_StartOnAwake)
        {
            StartCoroutine(StartAfterDelay());
        }
    }

    IEnumerator StartAfterDelay()
    {
        yield return Wait(_StartOnAwakeDelay);
        StartShotRoutine();
    }

    // Waits on the bullet timer, which stands still while the game is paused.
    IEnumerator Wait(float seconds)
    {
        float waited = 0f;
        while (waited < seconds)
        {
            yield return null;
            waited += UbhTimer.Instance.DeltaTime;
        }
    }

    IEnumerator ShotCoroutine()
    {
        _Shooting = true;
        while (true)
        {
            float roundDelay = 0f;
            for (int i = 0; i < _ShotList.Count; i++)
            {
                ShotInfo info = _ShotList[i];
                if (info == null)
                {
                    continue;
                }
                if (info._ShotObj != null)
                {
                    info._ShotObj.Shot();
                }
                yield return Wait(info._AfterDelay);
                roundDelay += info._AfterDelay;
            }
            if (!_Loop)
            {
                break;
            }
            if (roundDelay <= 0f)
            {
                yield return null;
            }
        }
        _Shooting = false;
    }

    void OnDisable()
    {
        _Shooting = false;
    }
}
