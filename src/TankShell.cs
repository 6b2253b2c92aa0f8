/*
 * Governs a fired shell: it destroys itself destroyTime seconds after spawning, and on collision
 * plays its impact particles, may push the struck body with an explosion force, and reports to any
 * ChildHitBox it hit. Shells using gravity explode on chassis hits and otherwise wait before
 * detonating; shells without gravity stop and explode on any contact. countTank limits pushes on
 * other player cars to one per 0.8 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TankShell : MonoBehaviour {

	public GameObject impactParticle;
	public Rigidbody rb;
	public float exploderValue = 0.5f;
	public float destroyTime = 5;
	private bool countTank = true;

	// Use this for initialization
	void Start () {
		// This timer runs from spawn, so a shell that never hits anything still disappears after
		// destroyTime (5 seconds by default).
		StartCoroutine (DestroyGO(this.gameObject));	
	}
	
	private IEnumerator DestroyGO (GameObject g) {
		yield return new WaitForSeconds (destroyTime);
		Destroy (g);
	}

	// Allows the shell to count a car hit again after a short delay
	private IEnumerator CountTankRefresh () {
		yield return new WaitForSeconds (0.8f);
		countTank = true;
	}

	private void OnCollisionEnter (Collision col) {
		if (rb.useGravity) {
			if (col.gameObject.tag == "Chasis") {
				countTank = false;
				if (col.gameObject.GetComponent<Rigidbody> ()) {
					// The force centre sits one unit below the contact point with a 5-unit radius,
					// which tilts the push upward.
					col.gameObject.GetComponent<Rigidbody> ().AddExplosionForce (150000f, col.contacts [0].point + new Vector3 (0, -1, 0), 5.0f);
				}
				impactParticle.SetActive (true);
				impactParticle.GetComponent<ParticleSystem> ().Play ();
				// Disabling the collider, making the body kinematic and turning off collision
				// detection stop further hits while the particles play until DestroyGO removes the
				// shell.
				this.gameObject.GetComponent<BoxCollider> ().enabled = false;
				StartCoroutine (DestroyGO (this.gameObject));
				rb.isKinematic = true;
				rb.detectCollisions = false;
				StartCoroutine (CountTankRefresh ());
				if (this.gameObject.GetComponentInChildren<MeshRenderer> ()) {
					this.gameObject.GetComponentInChildren<MeshRenderer> ().enabled = false;
				}
				if (this.GetComponent<TrailRenderer> ()) {
					this.GetComponent<TrailRenderer> ().enabled = false;
				}
				if (this.GetComponent<LineRenderer> ()) {
					this.GetComponent<LineRenderer> ().enabled = false;
				}
			} else {
				// Any other surface starts a delayed detonation instead of exploding at once.
				StartCoroutine (DetonateObjectDelayed (this.gameObject));
			}
		} else {
			if (this.GetComponent<TrailRenderer> ()) {
				this.GetComponent<TrailRenderer> ().enabled = false;
			}
			if (this.GetComponent<LineRenderer> ()) {
				this.GetComponent<LineRenderer> ().enabled = false;
			}
			rb.isKinematic = true;
			rb.detectCollisions = false;
			impactParticle.SetActive (true);
			impactParticle.GetComponent<ParticleSystem> ().Play ();
			this.gameObject.GetComponent<BoxCollider> ().enabled = false;
			StartCoroutine (DestroyGO (this.gameObject));
			// countTank stays false for 0.8 seconds after a push, so contacts with another player
			// car in that window get no force.
			if (countTank) {	
				if (col.gameObject.tag == "OtherPlayerCar") {
					countTank = false;
					if (col.transform.root.GetComponent<Rigidbody> ()) {
						col.gameObject.GetComponent<Rigidbody> ().AddExplosionForce (150000f, col.contacts [0].point + new Vector3 (0, -1, 0), 5.0f);
					}
					StartCoroutine (CountTankRefresh ());
					if (this.gameObject.GetComponentInChildren<MeshRenderer> ()) {
						this.gameObject.GetComponentInChildren<MeshRenderer> ().enabled = false;
					}
				} 
			}
		}
		if (col.collider.gameObject.GetComponent<ChildHitBox> () != null) {
			col.collider.gameObject.GetComponent<ChildHitBox> ().EnteredCollision (col.contacts[0].point, exploderValue);
			// The hit box's collider is switched off after reporting, so that box is reported only
			// once.
			col.collider.gameObject.GetComponent<BoxCollider> ().enabled = false;
		}

	}
	/// <summary>
	/// When object is hitting something which doesn't have a rigidbody, detonates it after set time
	/// </summary>
	private IEnumerator DetonateObjectDelayed(GameObject g) {
		yield return new WaitForSeconds (destroyTime);
		countTank = false;
		if (this.gameObject.GetComponentInChildren<MeshRenderer> ()) {
			this.gameObject.GetComponentInChildren<MeshRenderer> ().enabled = false;
		}
		impactParticle.SetActive (true);
		impactParticle.GetComponent<ParticleSystem> ().Play ();
		yield return new WaitForSeconds (1);
		Destroy (g);
	}

	/// <summary>
	/// Spawns the mini explosion.
	/// </summary>
	private void SpawnMiniExplosion(Transform t) {
		// Detaching the particle object lets it outlive the shell; it is then destroyed on its own
		// after destroyTime.
		impactParticle.transform.SetParent(null);
		impactParticle.transform.position = t.transform.position;
		impactParticle.SetActive (true);
		impactParticle.GetComponent<ParticleSystem> ().Play ();
		StartCoroutine (DestroyGO (impactParticle.gameObject));
	}


}
