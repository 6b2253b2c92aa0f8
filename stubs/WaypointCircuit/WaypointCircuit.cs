/*
 * Stand-in for the waypoint circuit of the standard assets: the ordered waypoints of a route.
 */
using System;
using UnityEngine;

public class WaypointCircuit : MonoBehaviour {

	[Serializable]
	public class WaypointList {
		public Transform[] items = new Transform[0];
	}

	public WaypointList waypointList = new WaypointList();
}
