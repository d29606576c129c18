using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[Serializable]
public class MGSpriteField
{
	public Sprite sprite;
}

[Serializable]
public class MGPrimitiveArray
{
	public string[] array;

	//------------------
	// Variables
	//------------------

	/// <summary>
	/// 이미 확인한 index 호출 시에, 
	/// </summary>
	private Dictionary<int, int> savedVals_Int;
	/// <summary>
	/// Int and float caches are separate, so the same index may be parsed once as each type.
	/// </summary>
	private Dictionary<int, float> savedVals_Float;

	/// <summary>
	/// Reset all saved values.
	/// mannaully call - debug
	/// </summary>
	[ContextMenu("Clear Cache")]
	public void ClearCache()
	{
		// Dropping the dictionaries forces a re-parse on the next read, which is needed after the
		// array text is edited, since cached numbers are never refreshed otherwise.
		savedVals_Int = null;
		savedVals_Float = null;
	}

	//------------------
	// Functions
	//------------------
	public int GetVal_Int(int index)
	{
		if (savedVals_Int == null)
			savedVals_Int = new Dictionary<int, int>();

		//이미 본 인덱스가 아니라, 새로운 인덱스인지 확인하고 parse한다.
		if (!savedVals_Int.ContainsKey(index))
			savedVals_Int[index] = int.Parse(array[index]);

		// A value that fails to parse throws each call and is never cached.
		return savedVals_Int[index];
	}
	public float GetVal_Float(int index)
    {
		if (savedVals_Float == null)
			savedVals_Float = new Dictionary<int, float>();

		//이미 본 인덱스가 아니라, 새로운 인덱스인지 확인하고 parse한다.
		if (!savedVals_Float.ContainsKey(index))
			savedVals_Float[index] = float.Parse(array[index], System.Globalization.CultureInfo.InvariantCulture);

		return savedVals_Float[index];
	}
}
