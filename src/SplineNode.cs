/*
 * Plain data for one timed path node: position, rotation, arrival time and how long it pauses
 * there. The transform constructor reads world position and rotation.
 */
using UnityEngine;

public class SplineNode {
	internal string Name;
	internal Vector3 Point;
	internal Quaternion Rot;
	internal float ArrivalTime;
	internal float BreakTime;
	internal Vector2 EaseIO; // X: Easy in, Y: Easy out;
	
	internal SplineNode(string n, Vector3 p, Quaternion q, float tArrival, float tBreak, Vector2 io) {
		Name = n; Point = p; Rot = q;
		ArrivalTime = tArrival; BreakTime = tBreak;
		EaseIO = io;
	} // SplineNode constsructor
	
	internal SplineNode(SplineNode o) {
		Name = o.Name; Point = o.Point; Rot = o.Rot;
		ArrivalTime = o.ArrivalTime;
		BreakTime = o.BreakTime;
		EaseIO = o.EaseIO;
	} // overload copy constructor;
	
	internal SplineNode(string n, Transform t, float tBreak) {
		Name = n; Point = t.position; Rot = t.rotation;
		// Leaves ArrivalTime at 0 and EaseIO at (0, 0).
		BreakTime = tBreak;
	} // SplineNode constructor that pulls from a transform.
	
	public float GetLeaveTime() {
		// Example: arriving at 4 with a 1.5 break gives 5.5.
		return ArrivalTime + BreakTime;
	} // GetLeaveTime()
} // SplineNode
