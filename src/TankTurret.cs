/*
 * Each frame, while the target is within weaponRange, swings the turret toward it about its up
 * axis and pitches the barrel about its right axis to match the look rotation.
 */
using UnityEngine;

public class TankTurret : MonoBehaviour {

	public GameObject turret;					// Turret mesh
	public GameObject barrel;					// Barrel mesh

	Quaternion aimRotation;
	public bool aiming;
	public Transform target;
	public float weaponRange = 20f;
	public float weaponAimSpeed = 5f;

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
		
		aiming = TargetInRange ();

		if (aiming) {
			AimAtTarget ();
			turret.transform.rotation = Quaternion.RotateTowards (turret.transform.rotation, aimRotation, weaponAimSpeed);
			// A negated quaternion describes the same orientation, so both signs are compared when
			// checking whether the aim rotation is reached.
			Quaternion quatTest = new Quaternion (-aimRotation.x, -aimRotation.y, -aimRotation.z, -aimRotation.w);
			var dir = target.position - transform.position;
			var q = Quaternion.LookRotation(dir);
			var rot = q.eulerAngles;
			turret.transform.Rotate (Vector3.up, rot.y - turret.transform.eulerAngles.y);
			barrel.transform.Rotate (Vector3.right, rot.x - barrel.transform.eulerAngles.x);

			if (turret.transform.rotation == aimRotation || turret.transform.rotation == quatTest) {
				aiming = false;
			}
		}
	}

	void AimAtTarget () {
		aimRotation = Quaternion.LookRotation (target.transform.position - transform.position);
	}

	bool TargetInRange () {
		Vector3 targetForward = target.transform.position;
		// Squared distances avoid a square root: with range 20 the limit is 400, so a target 15
		// units away (225) is in range.
		if ((targetForward - transform.position).sqrMagnitude < weaponRange * weaponRange) {
			return true;
		}

		return false;
	}

}
