/*
 * Applies a saved camera distance preset to the vehicle camera's smooth follow settings at Start.
 * ChangeCamPosition cycles through the presets and saves the new index under the player's key
 * prefix. When the saved isSpecial flag is Yes, every preset is pushed 8 units farther and 6
 * higher, with viewHeightRatio zeroed.
 */
using UnityEngine;

[System.Serializable]
public class NextCamPosition : MonoBehaviour {

	public EVP.VehicleCameraController playerCam;
	private EVP.CameraSmoothFollowSettings settings;
	public int camIndex;
	public int maxIndex;	// set this to the max number of array items. 
	public CamPositions[] camPos;	// create a variable of cameraposition type

	private string isItSpecial;

	void Start () {

		isItSpecial = PlayerPrefs.GetString(PlayersList.Instance.getPrefsPrefix() + "isSpecial");
		
		settings = playerCam.smoothFollowSettings;
		// Overrides any inspector value so cycling always spans exactly the presets in camPos.
		maxIndex = (camPos.Length - 1);

		// The saved index must be below camPos.Length; a missing key reads as 0 and takes the else
		// branch.
		if(loadCamPosition() > 0)
		{
			camIndex = loadCamPosition();
			
			if(isItSpecial == "Yes")
			{
				settings.distance = camPos[loadCamPosition()].camDistance[0] + 8f;
				settings.height = camPos[loadCamPosition()].camHeight[0] + 6f;
				settings.viewHeightRatio = 0f;
			}
			else
			{
				settings.distance = camPos[loadCamPosition()].camDistance[0];
				settings.height = camPos[loadCamPosition()].camHeight[0];
			}
			
		}
		else
		{
			camIndex = 0;
			if(isItSpecial == "Yes")
			{
				settings.distance = camPos[0].camDistance[0] + 8f;
				settings.height = camPos[0].camHeight[0] + 6f;
				settings.viewHeightRatio = 0f;
			}
			else
			{
				settings.distance = camPos[0].camDistance[0];
				settings.height = camPos[0].camHeight[0];
			}
		}
	}

	public void ChangeCamPosition()
	{
		
		// With three presets the index runs 0, 1, 2, then back to 0.
		if(camIndex == maxIndex)
		{
			camIndex = 0;
		}
		else
		{
			camIndex++;
		}
		
		if(isItSpecial == "Yes")
		{
			settings.distance = camPos[camIndex].camDistance[0] + 8f;
			settings.height = camPos[camIndex].camHeight[0] + 6f;
			settings.viewHeightRatio = 0f;
		}
		else
		{
			settings.distance = camPos[camIndex].camDistance[0];
			settings.height = camPos[camIndex].camHeight[0];
		}
		saveCamPosition(camIndex);
	}
	
	
	void saveCamPosition(int index)
	{
		PlayerPrefs.SetInt(PlayersList.Instance.getPrefsPrefix() + "_camPosIndex", index);
	}
	
	int loadCamPosition()
	{
		return PlayerPrefs.GetInt(PlayersList.Instance.getPrefsPrefix() + "_camPosIndex");
	}


}

[System.Serializable]
public class CamPositions
{
	/// <summary>
	/// Only the first element of each array is read.
	/// </summary>
	public float[] camDistance;
	public float[] camHeight;	
}
