/*
 * Records this object's transform once per frame into a rolling list and replays it forward or
 * backward, one point per frame. StartRecording clears the list and starts the loop. Play stops
 * recording, can freeze the Rigidbody2D, and steps through the points from a clamped start index.
 * playIndex keeps the last index played, so later calls without the flag resume there. The static
 * isPlayingRewind flag is set by StartRecording and cleared when a playback finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class MGPointInTime
{
    public Vector3 position;
    public Quaternion rotation;
    public Vector3 scale;
    public float time;

    public MGPointInTime(Vector3 position, Quaternion rotation, Vector3 scale, float time)
    {
        this.position = position;
        this.rotation = rotation;
        this.scale = scale;
        this.time = time;
    }
}

public class MGTimeBody : MonoBehaviour
{
    /// <summary>
    /// Nominal seconds per point at 60 points per second; only TrimRange uses it.
    /// </summary>
    static float recordGap = 1f / pointsPerSec;
    public static float maxRecordTime = 1.45f; //seconds //default 1.45
    static float trimTime = maxRecordTime * .1f;
    /// <summary>
    /// With the default 1.45 s, trimTime is 0.145 and trimPoints is ceil(0.145 / 60) = 1.
    /// </summary>
    static int trimPoints = Mathf.CeilToInt(trimTime / pointsPerSec);
    public const int pointsPerSec = 60;

    public bool disableRig = true;

    public static bool isPlayingRewind;

    List<MGPointInTime> points = new List<MGPointInTime>();

    /// <summary>
    /// The length and trim values are static, so this changes them for every body.
    /// </summary>
    public static void SetDuration(float duration)
    {
        maxRecordTime = duration;
        trimTime = maxRecordTime * .1f;
        trimPoints = Mathf.CeilToInt(trimTime / pointsPerSec);
    }

    Transform mTransform;

    void Awake()
    {
        mTransform = transform;
    }

    void OnEnable()
    {
    }

    MGPointInTime currentPoint;
    int playIndex;
    Coroutine corPlay;
    public void PlayForward(bool fromStart = false)
    {
        StopPlaying();
        corPlay = StartCoroutine(Play(fromStart? 0 : playIndex));
    }

    public void PlayBackward(bool fromEnd = false)
    {
        StopPlaying();
        corPlay = StartCoroutine(Play(fromEnd? points.Count-1 : playIndex, true));
    }

    public void StopPlaying()
    {
        if (corPlay != null)
            StopCoroutine(corPlay);
    }

    IEnumerator Play(int fromIndex = 0, bool rewind = false)
    {
        if (disableRig)
        {
            // The body is made kinematic, with zero velocity and no gravity, so physics does not
            // move it during playback.
            var rig = gameObject.GetComponent<Rigidbody2D>();
            if (rig != null)
            {
                rig.velocity = Vector2.zero;
                rig.angularVelocity = 0;
                rig.gravityScale = 0;
                rig.isKinematic = true;
            }
        }

        StopRecording();

        // On an empty list the bounds cross, and Mathf.Clamp returns the upper bound of -1, so
        // neither loop below reads a point.
        fromIndex = Mathf.Clamp(fromIndex, 0, points.Count - 1);

        if (rewind)
        {
            for (int i = fromIndex; i >= 0; i--)
            {
                playIndex = i;
                MGDebug.Log(DevId.Syvaza, ">> Step: " + (i+1) + "/" + points.Count);
                GoToPoint(points[i]);

                // There is no wait after the last point, so the loop finishes in the frame that
                // reaches index 0.
                if (i > 0)
                    yield return 0;
            }
        }
        else
        {
            for (int i = Mathf.Max(fromIndex, 0); i < points.Count; i++)
            {
                playIndex = i;
                GoToPoint(points[i]);

                if (i < points.Count - 1)
                    yield return 0;
            }
        }

        isPlayingRewind = false;
    }

    void GoToPoint(MGPointInTime point)
    {
        currentPoint = point;
        mTransform.position = point.position;
        mTransform.rotation = point.rotation;
        mTransform.localScale = point.scale;
    }

    public void StartRecording()
    {
        isPlayingRewind = true;
        StopRecording();
        playIndex = 0;
        points = new List<MGPointInTime>();
        timeRecorded = 0;
        corRecordLoop = StartCoroutine(RecordLoop());
    }

    public void StopRecording()
    {
        if (corRecordLoop != null)
            StopCoroutine(corRecordLoop);
    }

    Coroutine corRecordLoop;
    float timeRecorded;
    IEnumerator RecordLoop()
    {
        while (true)
        {
            Record();
            yield return 0;
        }
    }

    void Record()
    {
        // timeRecorded sums the actual Time.time gaps between consecutive points.
        if (points.Count > 0)
            timeRecorded += Time.time - points[points.Count - 1].time;
        // Past the longest recording the oldest points are dropped.
        if (timeRecorded > maxRecordTime)
            TrimRange();

        points.Add(new MGPointInTime(mTransform.position, mTransform.rotation,
            mTransform.localScale, Time.time));
    }

    void TrimRange()
    {
        points.RemoveRange(0, Mathf.Clamp(trimPoints, 0, points.Count));
        // After trimming, the total is re-estimated from the count; for example, 90 points give 90
        // / 60 = 1.5 s.
        timeRecorded = recordGap * points.Count;
    }
}
