/*
 * Starts the given enumerator as a coroutine on the owner and stores each value it yields in
 * result, so a caller can yield on coroutine and then read the last value.
 */
using UnityEngine;
using System.Collections;

public class CoroutineWithData
{
    public object result;

    IEnumerator target;

    public Coroutine coroutine { get; private set; }

    public CoroutineWithData(MonoBehaviour owner, IEnumerator target)
    {
        this.target = target;
        coroutine = owner.StartCoroutine(Run());
    }

    IEnumerator Run()
    {
        while (target.MoveNext())
        {
            result = target.Current;
            yield return result;
        }
    }
}
