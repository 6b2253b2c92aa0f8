/*
 * Stand-in for the weapon pack (cs*): a continuous laser beam, switched on and off by its
 * csLaserFireController. Its hit force, radius and length are settings the game scales; the beam
 * is not simulated.
 */
using UnityEngine;

public class csLaser_ContinueFiring : MonoBehaviour {

	public float RigidBodyHitForce;
	public float RigidbodyHitRadious;
	public float MaxLength;
}
