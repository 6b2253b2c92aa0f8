/*
 * Stand-in for the weapon pack (cs*): a gun bullet, flying forward at Speed. Its hit force and
 * radius are settings the game scales; hits themselves are not simulated.
 */
using UnityEngine;

public class csGunBullet : MonoBehaviour {

	public float Speed = 40f;
	public float RigidBodyHitForce;
	public float RigidBodyHitRadious;

	void Update () {
		transform.Translate(Vector3.forward * Speed * Time.deltaTime);
	}
}
