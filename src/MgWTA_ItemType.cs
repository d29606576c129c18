/*
 * Seven item kinds, from gold to evolve; gold is the default zero.
 */
using UnityEngine;

public enum MGWTA_ItemType
{
	gold,
	enemy,
	bomb,
	trap,
	shield,
	super,
	evolve
}
