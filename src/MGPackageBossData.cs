/*
 * Boss data made of an id, a total HP, and an array of modules, each with its own id and HP.
 */
using UnityEngine;


public struct MGBossData {

	public string id;
	public float totalHP;
	public MGModuleData[] moduleDatas;

}

public struct MGModuleData {

	public string id;
	public float hp;

}
