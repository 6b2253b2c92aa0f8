/*
 * Stand-in for the weapon pack (cs*): a missile, flying forward at Speed (it seeks no target). Its
 * hit force and radius are settings the game scales; hits themselves are not simulated.
 */
using UnityEngine;

public class csGuidedMissile : MonoBehaviour {

	public float Speed = 40f;
	public float RigidBodyHitForce;
	public float RigidBodyHitRadious;

	void Update () {
		transform.Translate(Vector3.forward * Speed * Time.deltaTime);
	}
}
