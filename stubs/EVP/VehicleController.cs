/*
 * Stand-in for the vehicle physics package (EVP): the vehicle controller with the settings and
 * inputs the game writes and reads. It drives nothing; speed is read from the Rigidbody, and
 * ResetVehicle stops the Rigidbody.
 */
using System;
using UnityEngine;

namespace EVP
{
	[Serializable]
	public class Wheel
	{
		public Transform wheelTransform;
	}

	public class VehicleController : MonoBehaviour
	{
		public Wheel[] wheels = new Wheel[0];
		public Transform centerOfMass;

		public float maxSpeedForward = 27f;
		public float maxDriveForce = 2000f;
		public float tireFriction = 1f;

		public float throttleInput;

		/// <summary>
		/// The Rigidbody's speed, negative when it moves against the vehicle's forward direction.
		/// </summary>
		public float speed
		{
			get
			{
				Rigidbody rb = GetComponent<Rigidbody>();
				if (rb == null)
					return 0f;
				Vector3 velocity = rb.velocity;
				return Vector3.Dot(velocity, transform.forward) < 0f ? -velocity.magnitude : velocity.magnitude;
			}
		}

		public void ResetVehicle()
		{
			Rigidbody rb = GetComponent<Rigidbody>();
			if (rb == null)
				return;
			rb.velocity = Vector3.zero;
			rb.angularVelocity = Vector3.zero;
		}
	}
}
