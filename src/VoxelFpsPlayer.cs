/*
 * Holds the player rig's cameras, weapon mount and HUD references for VoxelFpsManager; PauseGame
 * forwards to the gameplay menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class VoxelFpsPlayer : MonoBehaviour {
	
	public Transform weaponTransform;
	public GameObject mainCamera;
	public GameObject uiCamera;
	public MiniMap miniMap;
	public Slider hpSlider;
	public Text waveInfoLabel;
	public Text targetsInfoLabel;
	
	public void PauseGame(){
		MenuHandlerGameplay.Instance.PauseGame();
	}
}
