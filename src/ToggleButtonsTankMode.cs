/*
 * Shows either the wheels toggle or the turret toggle in the editor, based on the
 * editingVehicleIndex saved by the menu. Indices of 100 and above get the turret button and label,
 * and lower ones get the wheels.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleButtonsTankMode : MonoBehaviour {

  public GameObject toggleWheelsButton;
  public GameObject toggleTurretButton;
  public Text infoText;
  int vehicleIndex = 0;

	// Use this for initialization
	void Start () {

      vehicleIndex = PlayerPrefs.GetInt("editingVehicleIndex");
      if (vehicleIndex >= 100) {
      
        toggleWheelsButton.SetActive(false);
        toggleTurretButton.SetActive(true);
        infoText.text = "Toggle Turret Display";
      } else {
        toggleWheelsButton.SetActive(true);
        toggleTurretButton.SetActive(false);
        infoText.text = "Toggle Wheels Display";

      }
    }
}
