/*
 * Stand-in for the mobile first-person controller kit (FP_*): the player's input, read from the
 * input manager. Move is the "Horizontal" and "Vertical" axes (x and z), look is the "Mouse X" and
 * "Mouse Y" axes, shooting is the "Fire1" button, the scope toggles each time "Fire2" goes down
 * and reload is the R key. While "Fire1" is held the look axes count as ShotInput (aiming while
 * shooting), otherwise as LookInput.
 */
using UnityEngine;

public class FP_Input : MonoBehaviour {

	public bool UseMobileInput;
	public TA_Inputs mobileInputs = new TA_Inputs();

	bool sniperOn;

	public Vector3 MoveInput () {
		return new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical"));
	}

	public Vector2 LookInput () {
		return Shoot() ? Vector2.zero : LookAxes();
	}

	public Vector2 ShotInput () {
		return Shoot() ? LookAxes() : Vector2.zero;
	}

	public bool Shoot () {
		return Input.GetButton("Fire1");
	}

	public bool SniperToggle () {
		if (Input.GetButtonDown("Fire2"))
			sniperOn = !sniperOn;
		return sniperOn;
	}

	public bool Reload () {
		return Input.GetKeyDown(KeyCode.R);
	}

	Vector2 LookAxes () {
		return new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
	}
}
