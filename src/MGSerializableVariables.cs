/*
 * Serializable wrapper classes that let Unity's serializer store and show arrays, lists and value
 * pairs as single fields, for example a list of MGArrayInt in place of a nested array.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MGArrayGameObject
{
    public GameObject[] gameObjects;
}

[Serializable]
public class MGArrayTransform
{
    public Transform[] transforms;
}

[Serializable]
public class MGListInt
{
    /// <summary>
    /// Initialized at declaration, so a new instance starts with an empty list, not null.
    /// </summary>
    public List<int> array = new List<int>();
}

[Serializable]
public class MGArrayInt
{
    public int[] array;
}

[Serializable]
public class MGArrayFloat
{
    public float[] array;
    /// <summary>
    /// With params, MGArrayFloat(1f, 2f) stores the array {1, 2}; if an existing array is passed,
    /// that same array is kept.
    /// </summary>
    public MGArrayFloat( params float[] array ){ this.array = array; }
}

[Serializable]
public class MGArrayBool
{
    public bool[] array;
}

[Serializable]
public class MGPair_Transform_Float
{
    public Transform transform;
    public float number;
}

[Serializable]
public class MGPair_GameObject_Float
{
    public GameObject gameObject;
    public float number;
}

[Serializable]
public class MGArrayObject
{
    public object[] array;
}

[Serializable]
public class MGArrayString
{
    public string[] array;
}

[Serializable]
public class MGPair_Vector3_AudioClip
{
    public Vector3 position;
    public AudioClip audio;
    /// <summary>
    /// The audio clip defaults to null, so a caller can pass only a position.
    /// </summary>
    public MGPair_Vector3_AudioClip( Vector3 position, AudioClip audio=null ){ this.position = position;this.audio = audio;; }
}
