/*
 * On the player's vehicle. DoSuperBoost spends boostCost of the boost for an instant forward
 * velocity change of boostVelocity on the Rigidbody; it does nothing while less is left.
 * DisableController/EnableController switch the vehicle controller (ArenaHandler's intro) and
 * GameWin ends the game as a win. Passing the highway's checkpoint (tagged Checkpoint) moves it on
 * and adds its time.
 */
using UnityEngine;
using EVP;

public class PlayerHandler : MonoBehaviour {

	[Header("Boost")]
	public float totalBoost = 100f;
	public float currentBoost = 100f;
	public float boostCost = 50f;
	public float boostVelocity = 10f;
	public GameObject boostParticles;

	[Header("Tank")]
	public TankTurret tankTurret;
	public TankShellFire tsf;

	public void DoSuperBoost () {
		if (this.currentBoost < this.boostCost) {
			return;
		}
		this.currentBoost -= this.boostCost;

		GetComponent<Rigidbody> ().AddForce (transform.forward * this.boostVelocity, ForceMode.VelocityChange);
	}

	public void DisableController () {
		GetComponent<VehicleController> ().enabled = false;
	}

	public void EnableController () {
		GetComponent<VehicleController> ().enabled = true;
	}

	public void GameWin () {
		GameManager.I.EndGame ("Win");
	}

	void OnTriggerEnter (Collider col) {
		if (col.gameObject.tag == "Checkpoint") {
			HighwayManager.I.RepositionCheckpoint ();
		}
	}
}
