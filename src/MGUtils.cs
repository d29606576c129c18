using System;
using System.Reflection;
using UnityEngine;
using DG.Tweening;
using Random = UnityEngine.Random;

/// <summary>
/// Small shared helpers: tweens, angles, random picks, reflection and one-shot effects.
/// </summary>
public static class MGUtils
{
#if UNITY_EDITOR
    public static bool isOnEditor = true;
#else
    public static bool isOnEditor = false;
#endif

    /// <summary>
    /// Safe on a null or already finished tween.
    /// </summary>
    public static void KillTween(Tween t)
    {
        if (t != null && t.IsActive())
        {
            t.Kill();
        }
    }

    /// <summary>
    /// Sets a field by name, converting numbers to the field's type (an int into a float field).
    /// A target without that field keeps its own settings.
    /// </summary>
    public static void SetVar(object target, string field, object value)
    {
        FieldInfo fi = target.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        if (fi == null)
        {
            return;
        }
        if (value != null && value.GetType() != fi.FieldType && value is IConvertible && fi.FieldType.IsPrimitive)
        {
            value = Convert.ChangeType(value, fi.FieldType);
        }
        fi.SetValue(target, value);
    }

    /// <summary>
    /// Degrees between the front of from (its down side, facing the player) and the direction to
    /// to: 0 straight ahead, 180 straight behind.
    /// </summary>
    public static float GetFrontAngle2D(Transform from, Transform to)
    {
        return Vector2.Angle(-from.up, to.position - from.position);
    }

    /// <summary>
    /// The Z rotation that points the X axis at target.
    /// </summary>
    public static float Get2DRotationToward(Vector3 target, Vector3 from)
    {
        Vector3 dir = target - from;
        return Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
    }

    /// <summary>
    /// The centre of the bounds of every renderer in obj, or its position when it has none.
    /// </summary>
    public static Vector3 GetCenterOfObject(GameObject obj)
    {
        Renderer[] renderers = obj.GetComponentsInChildren<Renderer>();
        if (renderers.Length == 0)
        {
            return obj.transform.position;
        }
        Bounds bounds = renderers[0].bounds;
        for (int i = 1; i < renderers.Length; i++)
        {
            bounds.Encapsulate(renderers[i].bounds);
        }
        return bounds.center;
    }

    /// <summary>
    /// A random value between min and max, made negative half of the time.
    /// </summary>
    public static float GetRandomPosOrNeg(float min = 0f, float max = 1f)
    {
        float value = Random.Range(min, max);
        return Random.Range(0, 2) == 0 ? -value : value;
    }

    /// <summary>
    /// Picks an index with chance proportional to its weight: {1, 3} gives 1 three times in four.
    /// </summary>
    public static int RollChance(float[] weights)
    {
        float total = 0;
        foreach (float w in weights)
        {
            total += w;
        }
        float roll = Random.Range(0f, total);
        for (int i = 0; i < weights.Length; i++)
        {
            if (roll < weights[i])
            {
                return i;
            }
            roll -= weights[i];
        }
        return weights.Length - 1;
    }

    /// <summary>
    /// Maps any angle to 0..360, e.g. -30 to 330.
    /// </summary>
    public static float FullAngleTo360(float angle)
    {
        angle %= 360f;
        if (angle < 0)
        {
            angle += 360f;
        }
        return angle;
    }

    /// <summary>
    /// Clamps an angle between min and max across the 0/360 wrap, e.g. 350 between 10 and 90
    /// gives 10.
    /// </summary>
    public static float ClampAngle(float angle, float min, float max)
    {
        float mid = (min + max) * 0.5f;
        float half = (max - min) * 0.5f;
        return mid + Mathf.Clamp(Mathf.DeltaAngle(mid, angle), -half, half);
    }

    /// <summary>
    /// The point at degrees on a circle of radius around the origin, 0 degrees on the right.
    /// </summary>
    public static Vector2 PointOnArc(float radius, float degrees)
    {
        float rad = degrees * Mathf.Deg2Rad;
        return new Vector2(Mathf.Cos(rad), Mathf.Sin(rad)) * radius;
    }

    /// <summary>
    /// Plays one effect at each position, with its sound when it has one.
    /// </summary>
    public static void PlayMultiFx(ParticleSystem ps, MGPair_Vector3_AudioClip[] pairs)
    {
        foreach (MGPair_Vector3_AudioClip pair in pairs)
        {
            ps.transform.position = pair.position;
            ps.Play(true);
            if (pair.audio != null)
            {
                PlayAudioClipAt(pair.audio);
            }
        }
    }

    /// <summary>
    /// Plays the clip on the game's sound-effect source, so the player's sound setting applies.
    /// </summary>
    public static void PlayAudioClipAt(AudioClip clip)
    {
        SoundManager.instance.fxSource.PlayOneShot(clip);
    }
}
