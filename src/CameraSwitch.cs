/*
 * Drives an Edy's Vehicle Physics chase camera from a list of Inspector presets. Each preset sets
 * follow distance, height, view ratio and velocity damping. It also switches between a perspective
 * and an orthographic camera object and picks the follow target by tag. Start waits half a second
 * before applying the first preset. NextCamera cycles through the presets in a loop.
 */
using UnityEngine;
using System.Collections;
using EVP;

[System.Serializable]
public class CamSwitchSettings
{
	public float camDistance;
	public float camHeight;

	public enum Mode { Perspective, Ortographic };
	public Mode camMode;

	public float viewHeightRatio;

	public string targetTag;

	public bool followVelocity;
	public float velocityDamping;
}

public class CameraSwitch : MonoBehaviour {

	public EVP.VehicleCameraController playerCam;
	EVP.CameraSmoothFollowSettings settings;

	Camera mainCamera;

	public GameObject persCamera;
	public GameObject orthCamera;

	public CamSwitchSettings[] camSettings;

	public int camSettingIndex;

	// Use this for initialization
	void Start () {

		playerCam = gameObject.GetComponent<EVP.VehicleCameraController>();
		// Keeps a reference to the controller's smooth-follow settings object, so SetupCamera can
		// change its fields directly.
		settings = playerCam.smoothFollowSettings;

		camSettingIndex = 0;

		StartCoroutine (SetupCamDelayed());
	}

	IEnumerator SetupCamDelayed () {

		// The first setup runs half a second after Start instead of at once.
		yield return new WaitForSeconds (.5f);

		SetupCamera ();
	}
	
	public void SetupCamera ()
	{
		settings.distance = camSettings [camSettingIndex].camDistance;
		settings.height = camSettings [camSettingIndex].camHeight;
		settings.viewHeightRatio = camSettings [camSettingIndex].viewHeightRatio;
		settings.followVelocity = camSettings [camSettingIndex].followVelocity;
		settings.velocityDamping = camSettings[camSettingIndex].velocityDamping;



		// Compares the enum name as text, so any mode other than Perspective turns on the
		// orthographic camera.
		if (camSettings[camSettingIndex].camMode.ToString() == "Perspective") {
			orthCamera.SetActive (false);
			persCamera.SetActive (true);

			mainCamera = persCamera.GetComponent<Camera>();
		} 
		else 
		{
			persCamera.SetActive(false);
			orthCamera.SetActive (true);

			mainCamera = orthCamera.GetComponent<Camera>();
		}

		// Assumes an object with the preset's tag exists. FindGameObjectWithTag returns null when
		// none does, and reading .transform then fails.
		Transform target = GameObject.FindGameObjectWithTag (camSettings [camSettingIndex].targetTag).transform;

		playerCam.target = target;

	}

	public void NextCamera () 
	{	
		camSettingIndex++;
		// Wraps back to 0 after the last preset, the same way the tank camera does.
		if (camSettingIndex > camSettings.Length - 1) { 
			camSettingIndex = 0;
		}


		SetupCamera ();
	}

}
