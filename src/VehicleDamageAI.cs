/*
 * Takes the hits of an opponent car: a collision whose relative speed is above minVelocity adds
 * that speed, rounded, as damage to the car's DamageManager, which wrecks the car past maxDamage.
 */
using UnityEngine;

public class VehicleDamageAI : MonoBehaviour {

	public float minVelocity;

	void OnCollisionEnter(Collision col)
	{
		float speed = col.relativeVelocity.magnitude;
		if(speed > minVelocity)
		{
			gameObject.GetComponent<DamageManager>().AddDamage(Mathf.RoundToInt(speed));
		}
	}
}
