/*
 * Reads saved upgrade values from PlayerPrefs and writes them onto this tank's drive, turret and
 * shell components. The keys are built from PlayersList's prefix, an upgrade name and a vehicle
 * index. Top speed is applied at once in Start. Shell force and aim speed are applied by a
 * coroutine 0.1 seconds later.
 */
using UnityEngine;
using System.Collections;
using EVP;

public class TankUpgrades : MonoBehaviour {
	/// <summary>
	/// Replaced in Start by the VehicleController on this object. turret and tsf must be assigned
	/// in the inspector.
	/// </summary>
	public VehicleController vc;
	public Turret_CS turret;
	public TankShellFire tsf;
	// Use this for initialization
	void Start () {
		// Get variables from upgrade system
		vc = GetComponent<VehicleController>();

		// The speed key always uses the tank upgrade panel's index (its tank 0 + 100), not the
		// saved CarIndex read in ApplyUpgradeValues.
		int carIndex = 100;
		float currentSpeedUpgradeValue = 0;
		if (PlayerPrefs.HasKey(PlayersList.Instance.getPrefsPrefix()+"SpeedValue_" + carIndex.ToString())) {
			currentSpeedUpgradeValue = PlayerPrefs.GetFloat(PlayersList.Instance.getPrefsPrefix()+"SpeedValue_" + carIndex.ToString());
		}

		Debug.Log ("currentSpeedUpgradeValue=" + currentSpeedUpgradeValue);

		// Zero stands for no saved value, so the controller keeps its own maxSpeedForward.
		if (currentSpeedUpgradeValue != 0) {
			vc.maxSpeedForward = currentSpeedUpgradeValue;
		}
	
		StartCoroutine (ApplyUpgradeValues());

	}

	IEnumerator ApplyUpgradeValues() {
		yield return new WaitForSeconds(0.1f);
		
		int carIndex = 0;
		float currentForceUpgradeValue = 0;
		float currentAimUpgradeValue = 0;
		
		// Stays 0 when no car has been chosen.
		if (PlayerPrefs.HasKey(PlayersList.Instance.getPrefsPrefix()+"CarIndex")) {
			carIndex = PlayerPrefs.GetInt(PlayersList.Instance.getPrefsPrefix()+"CarIndex");
		}
		// The tank upgrade panel saves under the tank's index + 100.
		carIndex += 100;
		
		if (PlayerPrefs.HasKey(PlayersList.Instance.getPrefsPrefix()+"ForceValue_" + carIndex.ToString())) {
			currentForceUpgradeValue = PlayerPrefs.GetFloat(PlayersList.Instance.getPrefsPrefix()+"ForceValue_" + carIndex.ToString());
		}
		
		if (PlayerPrefs.HasKey(PlayersList.Instance.getPrefsPrefix()+"AimSpeedValue_" + carIndex.ToString())) {
			currentAimUpgradeValue = PlayerPrefs.GetFloat(PlayersList.Instance.getPrefsPrefix()+"AimSpeedValue_" + carIndex.ToString());
		}
		
		// Both values must be nonzero; if either key is missing, neither shell force nor turret
		// speed changes.
		if (currentForceUpgradeValue != 0 && currentAimUpgradeValue != 0) {
			tsf.shellForce = currentForceUpgradeValue;
			turret.turretDegreesPerSecond = currentAimUpgradeValue;
		}
		
	}
}
