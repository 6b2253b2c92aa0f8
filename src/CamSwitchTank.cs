/*
 * Sets a camera's field of view from a list of Inspector presets and steps through them in a loop.
 * Each TankCamSettings entry stores one field of view as a whole number. Start applies the preset
 * at camSettingIndex, and NextCamera moves on to the next one. The camSettings list must not be
 * empty, and the starting index must be in range.
 */
using UnityEngine;

[System.Serializable]
public class TankCamSettings
{
	public int fieldOfView;
}

public class CamSwitchTank : MonoBehaviour {

	public Camera mainCamera;

	public TankCamSettings[] camSettings;

	public int camSettingIndex;

	private float oldTempValue;
	private float newTempValue;

	private bool zooming;

	// Use this for initialization
	void Start () {

		zooming = false;

		SetupCamera ();
	}
	
	// Update is called once per frame
	void Update () {

		if (zooming) {

			if(oldTempValue != 0f && newTempValue != 0f)
			{
			}

		}
	}

	public void NextCamera () 
	{	
		// The index wraps to the start after the last entry. For example, with three presets the
		// index goes 2 → 3, which is past the end, so it becomes 0.
		camSettingIndex++;
		if (camSettingIndex > camSettings.Length - 1) { 
					camSettingIndex = 0;
		}

		SetupCamera ();
	}

	void SetupCamera ()
	{
		
		zooming = true;
		
		// Saves the field of view before and after the change, then sets the new value at once.
		oldTempValue = mainCamera.fieldOfView;
		newTempValue = camSettings[camSettingIndex].fieldOfView;

		mainCamera.fieldOfView = camSettings[camSettingIndex].fieldOfView;
	}
}
