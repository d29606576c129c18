/*
 * Serializable holder for a list of waypoint transforms, editable in the inspector.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MGWaypointList
{
	public List<Transform> waypoints;
}
