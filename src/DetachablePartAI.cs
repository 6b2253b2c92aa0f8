/*
 * Two serializable settings holders with identical fields describe a hinge for a car part: anchor
 * and axis, bounciness, an optional spring pulling toward a target position, and optional angle
 * limits.
 */
using UnityEngine;

[System.Serializable]
public class PartJoint
{
	public Vector3 hingeAnchor;
	public Vector3 hingeAxis = Vector3.right;
	public float bounciness = 1f;

	public bool useSpring = true;
	public bool useLimits;

	public float springTargetPosition = 1f;
	public float springForce = 1f;
	public float springDamper = 1f;

	public float minLimit;
	public float maxLimit;
}

[System.Serializable]
public class PartJointAI
{
	public Vector3 hingeAnchor;
	public Vector3 hingeAxis = Vector3.right;
	public float bounciness = 1f;

	public bool useSpring = true;
	public bool useLimits;

	public float springTargetPosition = 1f;
	public float springForce = 1f;
	public float springDamper = 1f;

	public float minLimit;
	public float maxLimit;
}

/// <summary>
/// The opponent cars' counterpart of DetachablePart: a hit whose relative speed is above
/// breakForce knocks the part off once and the car's DamageManager counts it with DeductPart.
/// </summary>
public class DetachablePartAI : DetachablePart
{
}
