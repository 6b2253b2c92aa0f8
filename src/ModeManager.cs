/*
 * Holds per-mode settings and switches the menu between modes. Start hides the UI controls of
 * every disabled mode once. SetActiveModeIndex does the switch: it stores the index, resets the
 * shop's selection to 0, moves the showroom camera, rebuilds the player list for the mode's type,
 * shows or hides the editor and ammo UI, and saves the index to PlayerPrefs. Instance finds the
 * scene's ModeManager on first use and keeps it for later calls.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ModeSettings {
	public bool isEnabled;
	public string modeName;
	public ModeSettings.Type type;
	public GameObject[] uiControls;
	public bool useEditor;
	public bool buyAmmo;


	public Transform showroomCamPos;
	public Transform upgradeCamPos;

	/// <summary>
	/// The order of these members sets their int values, from Car = 0 to Highway = 8, and
	/// RefreshActivePlayerList passes that number to PlayersList.
	/// </summary>
	public enum Type {
		Car,
		Heli,
		Airplane,
		Tank,
		Bike,
		Weapon,
		Character,
		Hover,
		Highway,
	}
}

public class ModeManager : MonoBehaviour {

	private static ModeManager _Instance;
	public ModeSettings[] modeSettings;
	public int activeModeIndex;

	public static ModeManager Instance {
		get {
			if(_Instance == null){
				// This searches the scene only while nothing is cached, so later calls reuse the
				// same component.
				_Instance = FindObjectOfType<ModeManager> ();	
			}
			return _Instance;
		}
	}

	void Start () {
		//hide the UI controls of disabled modes
		foreach (ModeSettings modeSetting in modeSettings) {
			foreach (GameObject controlObj in modeSetting.uiControls) {
				// Enabled modes are left as the scene set them; only controls of disabled modes
				// are changed.
				if (!modeSetting.isEnabled) {
					controlObj.SetActive (false);
				}
			}
		}

	}

	/// <summary>
	/// index must be a valid position in modeSettings, because every step below reads
	/// modeSettings[index].
	/// </summary>
	public void SetActiveModeIndex(int index) {
		this.activeModeIndex = index;

		// The new list can have a different length, so the shop selection goes back to its first
		// entry.
		ShopManager.Instance.activePlayerIndex = 0;

		//set cam position 
		MainMenuManager.I.MoveCamTo(this.modeSettings [index].showroomCamPos);

		// This has to run after activeModeIndex is set, because RefreshActivePlayerList reads that
		// field.
		this.RefreshActivePlayerList ();

		//let ui know if it should show the editor button
		if (this.modeSettings [index].useEditor) {
			MainMenuManager.I.voxelEditorButton.SetActive (true);
		} else {
			MainMenuManager.I.voxelEditorButton.SetActive (false);
		}

		if (this.modeSettings [index].buyAmmo) {
				
			//show the ammo info
			MainMenuManager.I.weaponAmmoControl.SetActive (true);
			ShopManager.Instance.clipInfoLabel.transform.parent.gameObject.SetActive (true);
			ShopManager.Instance.buyAmmo = true;
		} else {
			
			//hide the ammo info
			MainMenuManager.I.weaponAmmoControl.SetActive (false);
			ShopManager.Instance.clipInfoLabel.transform.parent.gameObject.SetActive (false);
			ShopManager.Instance.buyAmmo = false;
		}

		PlayerPrefs.SetInt (PlayersList.Instance.getPrefsPrefix () + "SelectedGameType", index);
		Debug.Log ("Setting Game Mode Index: " + index);
	}

	public int GetActiveModeIndex(){
		return this.activeModeIndex;
	}

	private void RefreshActivePlayerList () {
		// The mode's enum is cast to its position, so a Tank mode asks for list 3.
		PlayersList.Instance.CreateActivePlayerListByMode ((int)this.modeSettings [this.activeModeIndex].type);
	}

}
