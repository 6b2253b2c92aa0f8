/*
 * A part of the player's car (bumper, door, hood) that can be knocked off. A hit whose relative
 * speed is above breakForce detaches it once: the part leaves the car, falls under its own
 * Rigidbody and the car's DamageManager counts it with DeductPart. DamageManager raises
 * looseForce and breakForce with its upgrade and arena offsets.
 */
using UnityEngine;

public class DetachablePart : MonoBehaviour {

	public float looseForce;
	public float breakForce;

	private bool detached;

	void OnCollisionEnter(Collision col)
	{
		if(detached)
		{
			return;
		}
		if(col.relativeVelocity.magnitude > breakForce)
		{
			Detach();
		}
	}

	void Detach()
	{
		detached = true;
		DamageManager dm = GetComponentInParent<DamageManager>();
		transform.parent = null;
		Rigidbody rb = gameObject.GetComponent<Rigidbody>();
		if(rb == null)
		{
			rb = gameObject.AddComponent<Rigidbody>();
		}
		rb.isKinematic = false;
		if(dm != null)
		{
			dm.DeductPart();
		}
	}
}
