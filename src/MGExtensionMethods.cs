using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Random = UnityEngine.Random;

/// <summary>
/// Extension methods shared by the game's scripts: collections, random picks, transforms,
/// renderers and a few tweens.
/// </summary>
public static class MGExtensionMethods
{
    public static bool HasParameter(this Animator anim, string paramName)
    {
        foreach (AnimatorControllerParameter param in anim.parameters)
        {
            if (param.name == paramName)
            {
                return true;
            }
        }
        return false;
    }

    #region Collections
    public static T GetRandomElement<T>(this List<T> list)
    {
        return list[Random.Range(0, list.Count)];
    }

    public static T GetRandomELement<T>(this T[] array)
    {
        return array[Random.Range(0, array.Length)];
    }

    /// <summary>
    /// A random float between the first and second value.
    /// </summary>
    public static float GetRandomWithin(this float[] range)
    {
        return Random.Range(range[0], range[1]);
    }

    /// <summary>
    /// A random int between the first and second value, both included.
    /// </summary>
    public static int GetRandomBetween(this int[] range)
    {
        return Random.Range(range[0], range[1] + 1);
    }

    /// <summary>
    /// Shuffles in place.
    /// </summary>
    public static void Shuffle<T>(this IList<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            T tmp = list[i];
            list[i] = list[j];
            list[j] = tmp;
        }
    }

    public static void AddDistinct<T>(this List<T> list, T item)
    {
        if (!list.Contains(item))
        {
            list.Add(item);
        }
    }

    public static void RemoveSafely<T>(this List<T> list, T item)
    {
        if (list != null && list.Contains(item))
        {
            list.Remove(item);
        }
    }

    /// <summary>
    /// Also removes destroyed objects, which compare equal to null.
    /// </summary>
    public static void RemoveNulls<T>(this List<T> list) where T : class
    {
        list.RemoveAll(item => item == null || (item is UnityEngine.Object && (item as UnityEngine.Object) == null));
    }

    public static void AddOrSet<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, TValue value)
    {
        dict[key] = value;
    }

    public static bool IsNullOrEmpty<T>(this T[] array)
    {
        return array == null || array.Length == 0;
    }

    public static int[] ToIntArray(this string str, char separator)
    {
        string[] parts = str.Split(separator);
        int[] result = new int[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            result[i] = int.Parse(parts[i].Trim());
        }
        return result;
    }

    /// <summary>
    /// "RRGGBB" to an opaque colour.
    /// </summary>
    public static Color ToColor(this string hex)
    {
        int rgb = int.Parse(hex, NumberStyles.HexNumber);
        return new Color(((rgb >> 16) & 0xFF) / 255f, ((rgb >> 8) & 0xFF) / 255f, (rgb & 0xFF) / 255f, 1f);
    }
    #endregion

    #region Components
    public static T GetOrAddComponent<T>(this GameObject go, bool inChildren = false) where T : Component
    {
        T component = inChildren ? go.GetComponentInChildren<T>() : go.GetComponent<T>();
        if (component == null)
        {
            component = go.AddComponent<T>();
        }
        return component;
    }

    /// <summary>
    /// Adds a T whose public settings are copied from template.
    /// </summary>
    public static T AddComponent<T>(this GameObject go, T template) where T : Component
    {
        T component = go.AddComponent<T>();
        // Copies what T and its bases up to Transform or Behaviour declare, so the hierarchy,
        // name and enabled state stay the new object's own.
        for (Type type = typeof(T); type != typeof(Transform) && type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
        {
            BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            foreach (FieldInfo fi in type.GetFields(flags))
            {
                fi.SetValue(component, fi.GetValue(template));
            }
            foreach (PropertyInfo pi in type.GetProperties(flags))
            {
                if (pi.CanRead && pi.CanWrite && pi.GetIndexParameters().Length == 0 && pi.GetSetMethod() != null)
                {
                    pi.SetValue(component, pi.GetValue(template));
                }
            }
        }
        return component;
    }

    public static void SetAlpha(this SpriteRenderer sr, float alpha)
    {
        Color c = sr.color;
        c.a = alpha;
        sr.color = c;
    }

    public static void SetAlpha(this Image img, float alpha)
    {
        Color c = img.color;
        c.a = alpha;
        img.color = c;
    }

    public static void SetAlpha(this Text text, float alpha)
    {
        Color c = text.color;
        c.a = alpha;
        text.color = c;
    }

    public static void CopyFrom(this SpriteRenderer sr, SpriteRenderer source)
    {
        sr.sprite = source.sprite;
        sr.color = source.color;
        sr.flipX = source.flipX;
        sr.flipY = source.flipY;
        sr.sharedMaterial = source.sharedMaterial;
        sr.sortingLayerID = source.sortingLayerID;
        sr.sortingOrder = source.sortingOrder;
    }

    /// <summary>
    /// A copy of the renderer on a new object under parent, placed where the original is.
    /// </summary>
    public static SpriteRenderer Clone(this SpriteRenderer sr, Transform parent)
    {
        SpriteRenderer clone = new GameObject().AddComponent<SpriteRenderer>();
        clone.transform.SetParent(parent);
        clone.transform.position = sr.transform.position;
        clone.transform.rotation = sr.transform.rotation;
        clone.transform.SetLossyScale(sr.transform.lossyScale);
        clone.CopyFrom(sr);
        return clone;
    }

    public static void SetStartColor(this ParticleSystem ps, Color color)
    {
        ParticleSystem.MainModule main = ps.main;
        main.startColor = color;
    }

    public static Tweener DOWidthMultiplier(this LineRenderer line, float to, float duration)
    {
        return DOTween.To(() => line.widthMultiplier, x => line.widthMultiplier = x, to, duration);
    }

    public static void KillTween(this Tween t)
    {
        MGUtils.KillTween(t);
    }
    #endregion

    #region Transforms
    /// <summary>
    /// Resets the local position and rotation (and scale when asked) to the parent's.
    /// </summary>
    public static void ZeroToParent(this Transform t, bool affectPosition = true, bool affectRotation = true, bool affectScale = false)
    {
        if (affectPosition)
        {
            t.localPosition = Vector3.zero;
        }
        if (affectRotation)
        {
            t.localRotation = Quaternion.identity;
        }
        if (affectScale)
        {
            t.localScale = Vector3.one;
        }
    }

    public static void SetLocalPositionX(this Transform t, float x)
    {
        Vector3 pos = t.localPosition;
        pos.x = x;
        t.localPosition = pos;
    }

    public static void SetLocalPositionY(this Transform t, float y)
    {
        Vector3 pos = t.localPosition;
        pos.y = y;
        t.localPosition = pos;
    }

    public static void SetEulerAnglesZ(this Transform t, float z)
    {
        Vector3 euler = t.eulerAngles;
        euler.z = z;
        t.eulerAngles = euler;
    }

    public static void SetLocalEulerAnglesZ(this Transform t, float z)
    {
        Vector3 euler = t.localEulerAngles;
        euler.z = z;
        t.localEulerAngles = euler;
    }

    /// <summary>
    /// Sets the local scale that gives this world scale under the current parent.
    /// </summary>
    public static void SetLossyScale(this Transform t, Vector3 scale)
    {
        if (t.parent == null)
        {
            t.localScale = scale;
            return;
        }
        Vector3 parentScale = t.parent.lossyScale;
        t.localScale = new Vector3(scale.x / parentScale.x, scale.y / parentScale.y, scale.z / parentScale.z);
    }

    /// <summary>
    /// Turns around Z so the X axis points at target.
    /// </summary>
    public static void LookAt2D(this Transform t, Transform target)
    {
        t.rotation = Quaternion.Euler(0f, 0f, MGUtils.Get2DRotationToward(target.position, t.position));
    }

    public static List<Transform> GetChildren(this Transform t)
    {
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < t.childCount; i++)
        {
            children.Add(t.GetChild(i));
        }
        return children;
    }

    /// <summary>
    /// The path from targetParent down to t, for targetParent.Find: "Body/Wing/Glow". Stops after
    /// maxDepth levels.
    /// </summary>
    public static string GetPathToParent(this Transform t, Transform targetParent, int maxDepth = 10)
    {
        string path = "";
        for (Transform cur = t; cur != null && cur != targetParent && maxDepth > 0; cur = cur.parent, maxDepth--)
        {
            path = path.Length == 0 ? cur.name : cur.name + "/" + path;
        }
        return path;
    }

    /// <summary>
    /// Right and left insets of a stretched rect, as in the inspector.
    /// </summary>
    public static float GetRight(this RectTransform rt)
    {
        return -rt.offsetMax.x;
    }

    public static float GetLeft(this RectTransform rt)
    {
        return rt.offsetMin.x;
    }

    public static void SetRight(this RectTransform rt, float right)
    {
        rt.offsetMax = new Vector2(-right, rt.offsetMax.y);
    }

    public static void SetLeft(this RectTransform rt, float left)
    {
        rt.offsetMin = new Vector2(left, rt.offsetMin.y);
    }
    #endregion

    #region Layers
    public static bool Contains(this LayerMask mask, int layer)
    {
        return (mask.value & (1 << layer)) != 0;
    }

    /// <summary>
    /// The lowest layer in the mask.
    /// </summary>
    public static int ToLayer(this LayerMask mask)
    {
        int layer = 0;
        int value = mask.value;
        while (value != 0 && (value & 1) == 0)
        {
            value >>= 1;
            layer++;
        }
        return layer;
    }
    #endregion
}
