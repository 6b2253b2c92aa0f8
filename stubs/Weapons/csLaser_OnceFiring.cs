/*
 * Stand-in for the weapon pack (cs*): a single laser shot, fired by a gun as its bullet. Its hit
 * force, radius and length are settings the game scales; the beam is not simulated.
 */
using UnityEngine;

public class csLaser_OnceFiring : MonoBehaviour {

	public float RigidBodyHitForce;
	public float RigidbodyHitRadious;
	public float MaxLength;
}
