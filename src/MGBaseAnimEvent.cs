/*
 * Handles animation events that name child objects by path under root, and turns those objects on
 * or off or invokes a method on them. OnInvoke, OnEnableObject and OnDisableObject all resolve
 * their path through GetObject. GetObject searches with Transform.Find and remembers each object
 * it finds under its path string.
 */
using UnityEngine;
using System.Collections.Generic;

public class MGBaseAnimEvent : MonoBehaviour
{
	public Transform root;

	protected Dictionary<string, GameObject> objectCache = new Dictionary<string, GameObject>();
	protected GameObject gotObject;
	private Transform gotTrans;
	protected string[] _splits;
	protected int _index;
	private MonoBehaviour gotMonoBehaviour;

	protected virtual void Awake()
	{
		if(root == null)
		{
			root = transform;
		}
	}

	protected GameObject GetObject(string path, Transform from = null)
	{
		GameObject targetObject = null;
		if(from == null)
		{
			from = root;
		}
		// The cache is keyed by path alone, so a path first found under one from transform is
		// returned for later calls with any other from. Misses are not cached and are searched
		// again on each call.
		if (!objectCache.ContainsKey(path))
		{
			gotTrans = from.Find(path);
			if(gotTrans != null)
			{
				objectCache.Add(path, gotTrans.gameObject);
				targetObject = gotTrans.gameObject;
			}
		}
		else
		{
			targetObject = objectCache[path];
		}
		return targetObject;
	}

	public virtual void OnInvoke(string path_method)
	{
		// Expects "path|method", e.g. "Turret|Fire" finds child Turret and calls Fire by name
		// through Invoke on the first MonoBehaviour on that object.
		string[] splits = path_method.Split('|');
		gotObject = GetObject(splits[0]);
		if(gotObject == null)
		{
			return;
		}

		gotMonoBehaviour = gotObject.GetComponent<MonoBehaviour>();
		if(gotMonoBehaviour != null)
		{
			gotMonoBehaviour.Invoke(splits[1], 0f);
		}
	}

	public void OnEnableObject(string objPath)
	{
		gotObject = GetObject(objPath);
		if(gotObject != null)
		{
			gotObject.SetActive(true);
		}
	}

	public void OnDisableObject(string objPath)
	{
		gotObject = GetObject(objPath);
		if(gotObject != null)
		{
			gotObject.SetActive(false);
		}
	}
}
