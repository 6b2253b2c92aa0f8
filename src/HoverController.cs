/*
 * On a hover vehicle. CoM is its centre of mass and navAgent the NavMeshAgent an AI hover follows.
 * DoSuperBoost spends boostCost of currentBoost for an instant forward velocity change of
 * boostVelocity on the Rigidbody, as PlayerHandler's does.
 */
using UnityEngine;
using UnityEngine.AI;

public class HoverController : MonoBehaviour {

	public Transform CoM;
	public NavMeshAgent navAgent;

	[Header("Boost")]
	public float currentBoost = 100f;
	public float boostCost = 50f;
	public float boostVelocity = 10f;

	public void DoSuperBoost () {
		if (this.currentBoost < this.boostCost) {
			return;
		}
		this.currentBoost -= this.boostCost;

		GetComponent<Rigidbody> ().AddForce (transform.forward * this.boostVelocity, ForceMode.VelocityChange);
	}
}
