/*
 * Runs the main menu. Start reloads the saved sound, music and graphics choices from PlayerPrefs
 * and shows each as an on/off colour on its button. Menu buttons call the public methods to switch
 * panels, move the menu camera between preset viewpoints and load game scenes after an
 * interstitial ad. Every saved key is built from PlayersList.Instance.getPrefsPrefix() plus a
 * fixed suffix, so other scripts reading these settings must use the same prefix. Start must cache
 * the buttons' ColorBlocks before InitSounds runs, because every recolour edits those cached
 * copies and assigns them back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuManager : ALRORIOSingleton<MainMenuManager> {
	
	[Header("Camera")]
	public GameObject mainMenuCamera;
	
	[Header("UI References")]
	public GameObject[] menuViews;
	public GameObject exitMenu;
	public GameObject optionsMenu;
	public GameObject voxelEditorButton;
	public GameObject weaponAmmoControl;
	
	[Header("Game Options")]
	public Button hiButton;
	public Button lowButton;
	public string hiString = "High";
	public bool soundsOn = false;
	public bool musicOn = false;
	public AudioSource musicSource;
	
	/// <summary>
	/// ColorBlock is a struct, so these are copies: changing normalColor has no visible effect
	/// until the copy is assigned back to the button's colors.
	/// </summary>
	private Color soundColor;
	private ColorBlock soundColors;
	private Color musicColor;
	private ColorBlock musicColors;
	private Color hiColor;
	private ColorBlock hiColors;
	private Color lowColor;
	private ColorBlock lowColors;
	
	public Button soundButton;
	public Button musicButton;
	/// <summary>
	/// These two colours mark the selected and unselected state for all four toggle buttons,
	/// including the graphics high/low pair.
	/// </summary>
	public Color soundOnColor;
	public Color soundOffColor;

	[Header("Current / Debug")]
	public GameObject currentActiveMenu;
	
	/// <summary>
	/// Captured in Start so that ResetCamPosition can return the camera after MoveCamTo or the
	/// upgrade or showroom moves.
	/// </summary>
	private Vector3 originalCamPos;
	private Quaternion originalCamRot;
	
	/// <summary>
	/// Set by SetLevelNumber and only read in SetSceneName's log message.
	/// </summary>
	private int selectedLevelNum;
	
	void Start () {
		// Must run before InitSounds, which writes into soundColors and musicColors.
		soundColors = soundButton.colors;
		musicColors = musicButton.colors;
		hiColors = hiButton.colors;
		lowColors = lowButton.colors;
		
		// Time.timeScale persists across scene loads, so this restores normal speed whatever the
		// previous scene left it at.
		Time.timeScale = 1;
		Application.targetFrameRate = 30;
		
		InitSounds();
		
		// When nothing is saved yet the graphics level defaults to 0, which is low.
		if(!PlayerPrefs.HasKey(PlayersList.Instance.getPrefsPrefix()+"GraphicsLevel")){
			PlayerPrefs.SetInt(PlayersList.Instance.getPrefsPrefix()+"GraphicsLevel", 0);
		}
		int graphicsMode = PlayerPrefs.GetInt(PlayersList.Instance.getPrefsPrefix()+"GraphicsLevel");
		// Level 0 highlights the low button; any other stored value highlights the high button.
		if(graphicsMode == 0){
			hiColors.normalColor = soundOffColor;
			hiButton.colors = hiColors;
			lowColors.normalColor = soundOnColor;
			lowButton.colors = lowColors;
			
			Debug.Log("Loaded lo graphics settings...");
		}
		else{
			hiColors.normalColor = soundOnColor;
			hiButton.colors = hiColors;
			lowColors.normalColor = soundOffColor;
			lowButton.colors = lowColors;
			
			Debug.Log("Loaded hi graphics settings...");
		}
		
		originalCamPos = mainMenuCamera.transform.localPosition;
		originalCamRot = mainMenuCamera.transform.localRotation;
	}
	
	void InitSounds(){
		// On first run the key is created as 1 and soundsOn is set, but AudioListener.volume and
		// the button colour stay as they already are.
		if(!PlayerPrefs.HasKey(PlayersList.Instance.getPrefsPrefix()+"PlayerVolume")){ 
			PlayerPrefs.SetInt(PlayersList.Instance.getPrefsPrefix()+"PlayerVolume",1);
			soundsOn = true;
		}
		else{
			if(PlayerPrefs.GetInt(PlayersList.Instance.getPrefsPrefix()+"PlayerVolume") == 0){
				AudioListener.volume = 0;
				soundColors.normalColor = soundOffColor;
				soundButton.colors = soundColors;
				soundsOn = false;
			} 
			else{
				AudioListener.volume = 1;
				soundColors.normalColor = soundOnColor;
				soundButton.colors = soundColors;
				soundsOn = true;
			}
		}
		
		// Music follows the same first-run rule, and it is switched by enabling or disabling the
		// AudioSource rather than by changing volume.
		if(!PlayerPrefs.HasKey(PlayersList.Instance.getPrefsPrefix()+"MusicVolume")){ 
			PlayerPrefs.SetInt(PlayersList.Instance.getPrefsPrefix()+"MusicVolume",1);
			musicOn = true;
		}
		else{
			if(PlayerPrefs.GetInt(PlayersList.Instance.getPrefsPrefix()+"MusicVolume") == 0){
				musicSource.enabled = false;
				musicColors.normalColor = soundOffColor;
				musicButton.colors = musicColors;
				musicOn = false;
			} 
			else{
				musicSource.enabled = true;
				musicColors.normalColor = soundOnColor;
				musicButton.colors = musicColors;
				musicOn = true;
			}
		}
	}
	
	void Update(){
		// Escape only opens the exit menu when the current panel's name is exactly "Main Menu";
		// currentActiveMenu must already be assigned.
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(currentActiveMenu.name == "Main Menu"){
				EnableMenu(exitMenu);
			}
		}
		
	}
	
	/// <summary>
	/// Hides the exit and options menus, then every view in menuViews, and shows only the views
	/// whose name equals menu's name. Matching is by name, so two views with the same name would
	/// both show. Any match sets currentActiveMenu to the passed object.
	/// </summary>
	public void EnableMenu(GameObject menu){
		exitMenu.SetActive(false);
		optionsMenu.SetActive(false);
		
		foreach(GameObject menuView in menuViews){
			
			menuView.SetActive(false);
			if(menuView.name == menu.name){
				menuView.SetActive(true);
				
				currentActiveMenu = menu;
			}
		}
		
		// The exit and options menus are not in menuViews, so they are re-enabled here after being
		// hidden above.
		if(menu.name == exitMenu.name){
			menu.SetActive(true);
			currentActiveMenu = menu;
		}
		
		if(menu.name == optionsMenu.name){
			menu.SetActive(true);
			currentActiveMenu = menu;
		}
	}
	
	IEnumerator EnableMenuDelayed(GameObject menu){
		yield return new WaitForSeconds(.5f);
	}
	
	
	/// <summary>
	/// Reads the saved value rather than soundsOn: 0 becomes 1, any other value becomes 0. A
	/// missing key reads as 0, so the first toggle turns sound on.
	/// </summary>
	public void ToggleSound(){
		if(PlayerPrefs.GetInt(PlayersList.Instance.getPrefsPrefix()+"PlayerVolume") == 0){
			PlayerPrefs.SetInt(PlayersList.Instance.getPrefsPrefix()+"PlayerVolume",1);
			AudioListener.volume = 1;
			soundColors.normalColor = soundOnColor;
			soundButton.colors = soundColors;
			soundsOn = true;
		} 
		else{
			PlayerPrefs.SetInt(PlayersList.Instance.getPrefsPrefix()+"PlayerVolume",0);
			AudioListener.volume = 0;
			soundColors.normalColor = soundOffColor;
			soundButton.colors = soundColors;
			soundsOn = false;
		}
	}
	
	
	/// <summary>
	/// Same flip as ToggleSound, applied to the music AudioSource's enabled flag.
	/// </summary>
	public void ToggleMusic(){
		if(PlayerPrefs.GetInt(PlayersList.Instance.getPrefsPrefix()+"MusicVolume") == 0){
			PlayerPrefs.SetInt(PlayersList.Instance.getPrefsPrefix()+"MusicVolume",1);
			musicSource.enabled = true;
			musicColors.normalColor = soundOnColor;
			musicButton.colors = musicColors;
			musicOn = true;
		} 
		else{
			PlayerPrefs.SetInt(PlayersList.Instance.getPrefsPrefix()+"MusicVolume",0);
			musicSource.enabled = false;
			musicColors.normalColor = soundOffColor;
			musicButton.colors = musicColors;
			musicOn = false;
		}
	}
	
	/// <summary>
	/// Recolours the pair and saves the level. 0 means low and any other value means high, matching
	/// how Start and VoxelFpsManager read it.
	/// </summary>
	public void SetGraphicsLevel(int level){
		
		if(level == 0){
			
			hiColors.normalColor = soundOffColor;
			hiButton.colors = hiColors;
			lowColors.normalColor = soundOnColor;
			lowButton.colors = lowColors;
		}
		else{
			hiColors.normalColor = soundOnColor;
			hiButton.colors = hiColors;
			lowColors.normalColor = soundOffColor;
			lowButton.colors = lowColors;
		}
		PlayerPrefs.SetInt(PlayersList.Instance.getPrefsPrefix()+"GraphicsLevel",level);
	}
	
	/// <summary>
	/// Only recolours the buttons, and only when type equals hiString ("High" by default). Any
	/// other string leaves them unchanged, and nothing is saved.
	/// </summary>
	public void ToggleGraphicsMode(string type){
		
		if(type == hiString){
			hiColors.normalColor = soundOnColor;
			hiButton.colors = hiColors;
			lowColors.normalColor = soundOffColor;
			lowButton.colors = lowColors;
		}
	}
	
	/// <summary>
	/// Copies the target's world position but its local rotation onto the camera.
	/// </summary>
	public void MoveCamTo(Transform to){
		mainMenuCamera.transform.position = to.position;
		mainMenuCamera.transform.localRotation = to.localRotation;
	}
	
	/// <summary>
	/// Reads the viewpoint from ModeManager's active mode entry, so activeModeIndex must be a valid
	/// index into modeSettings.
	/// </summary>
	public void MoveCamToUpgrades(){
		mainMenuCamera.transform.position = ModeManager.Instance.modeSettings[ModeManager.Instance.activeModeIndex].upgradeCamPos.position;
		mainMenuCamera.transform.localRotation = ModeManager.Instance.modeSettings[ModeManager.Instance.activeModeIndex].upgradeCamPos.rotation;
	}
	
	public void MoveCamToShowroom(){
		mainMenuCamera.transform.position = ModeManager.Instance.modeSettings[ModeManager.Instance.activeModeIndex].showroomCamPos.position;
		mainMenuCamera.transform.localRotation = ModeManager.Instance.modeSettings[ModeManager.Instance.activeModeIndex].showroomCamPos.rotation;
	}
	
	public void ResetCamPosition(){
		mainMenuCamera.transform.position = originalCamPos;
		mainMenuCamera.transform.localRotation = originalCamRot;
	}
	
	/// <summary>
	/// Saves "Level N" as the scene index and always "Level 1" as the selected level name, then
	/// loads "Game_Crash_Blocky" plus N. For example, N = 3 stores "Level 3" and loads
	/// Game_Crash_Blocky3.
	/// </summary>
	public void SetSceneLevel(int levelNumber){
		PlayerPrefs.SetString(PlayersList.Instance.getPrefsPrefix()+"SceneIndex", "Level "+levelNumber);
		PlayerPrefs.SetString(PlayersList.Instance.getPrefsPrefix()+"SelectedLevelGameObjectName", "Level 1");
		string sName = "Game_Crash_Blocky"+levelNumber.ToString();
		Debug.Log("Loading scene: Game_Crash_Blocky"+levelNumber);
		StartCoroutine(LoadScene(sName));
	}
	
	/// <summary>
	/// Call before SetSceneName so that the chosen level name is saved for the next scene.
	/// </summary>
	public void SetLevelNumber(int levelNum){
		
		PlayerPrefs.SetString(PlayersList.Instance.getPrefsPrefix()+"SelectedLevelGameObjectName","Level "+levelNum);
		
		selectedLevelNum = levelNum;
	}
	
	public void SetSceneName(string sceneName){
		PlayerPrefs.SetString(PlayersList.Instance.getPrefsPrefix()+"_loadedSceneName", sceneName);
		
		Debug.Log("Loading scene: "+sceneName+", level: "+selectedLevelNum);
		StartCoroutine(LoadScene(sceneName));
	}

	/// <summary>
	/// Shows the interstitial, then waits one second of scaled time before loading the scene
	/// synchronously.
	/// </summary>
	IEnumerator LoadScene(string sceneName){
		
		AdManager.I.DisplayInterstitial();
		yield return new WaitForSeconds(1);
		SceneManager.LoadScene(sceneName);
	}
	
	/// <summary>
	/// Application.Quit has no effect inside the Unity editor.
	/// </summary>
	public void QuitApp(){
		Application.Quit();
	}
	
	public void OpenURL(string mgURL){
		Application.OpenURL(mgURL);
	}


}
