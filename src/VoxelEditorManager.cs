/*
 * Runs the vehicle voxel editor scene. Awake reads the vehicle index and game mode from
 * PlayerPrefs and spawns that vehicle. It hides the wheels and freezes the scripts and rigidbody
 * so the vehicle can be edited in place. It then finds the voxel volume, wires VoxelClickActions,
 * the orbit camera and LeanTapActions, and starts a save every 10 s. Edits are stored as a hex
 * string of the compressed frame under prefDataKey_vehicleIndex, and the first snapshot goes under
 * originalPrefDataKey_vehicleIndex. The public methods handle UI for mode, colour, toggles, camera
 * target, reset and leaving.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using PicaVoxel;

public class VoxelEditorManager : ALRORIOSingleton<VoxelEditorManager> {

	[Header("Class References")]
	public LeanTapActions lta;
    public VoxelClickActions vca;
    public bl_CameraOrbit orbitCam;
    public Camera mainCam;

    [Header("Click Actions")]
    public ClickAction activeClickAction;

	/// <summary>
	/// Declaration order gives Add = 0, Remove = 1, Paint = 2, the same numbers ToggleClickAction
	/// cycles and AddVoxelToPosition uses for its modes.
	/// </summary>
	public enum ClickAction {
		Add,
		Remove,
        Paint
	}

    public int clickActionIndex;

    [Header("SpawnPosition")]
    public Transform spawnPoint;

    [Header("GameObject References")]
    public GameObject editingObject;

    public Volume eoVolume;
    public Frame eoFrame;

    public GameObject directionArrow;

    public Transform[] camTargets;

    //Camera specific
    private int camTargetIndex = 4;

    [Header("UI References")]

    public Button toggleModeButton;
    public Button wheelToggleButton;
    public Button arrowToggleButton;
    public Button turretToggleButton;
    public Image toggleModeSprite;

    public Color addColor;
    public Color removeColor;
    public Color paintColor;

    public Sprite addSprite;
    public Sprite removeSprite;
    public Sprite paintSprite;

    private Color toggleColor;
	/// <summary>
	/// One ColorBlock copied from toggleModeButton is reused for every button; ColorBlock is a
	/// struct, so each change is applied by assigning the whole block back.
	/// </summary>
	private ColorBlock toggleColors;

	[Header("Prefs data")]
    public int vehicleIndex;
    public int vehicleIndexOverride;

    public string prefDataKey = "savedVoxelDataHex";
    public string originalPrefDataKey = "originalVoxelDataHex";

    public string currentPrefData;
    public string originalPrefData;

    //toggleObject vars
    private bool wheelsOn;
    private bool turretOn = true;

    public bool tankMode;
    public GameObject turretObject;

    public int gameMode;

    // Use this for initialization
    void Awake () {

		toggleColors = toggleModeButton.colors;
		toggleColors.normalColor = addColor;
		toggleModeButton.colors = toggleColors;

        // Must run before the player list is built and before any pref key is formed, since it
        // sets gameMode and vehicleIndex.
        LoadVehicleIndex();

        // Slots 0–3 take the first four wheels and slot 4 the body dummy; with fewer than four
        // wheels the spare slots stay null.
        camTargets = new Transform[5];

        PlayersList.Instance.CreateActivePlayerListByMode(gameMode);

        //Instatiate the vehicle
        editingObject = Instantiate(PlayersList.Instance.player[vehicleIndex].prefab, spawnPoint.position, spawnPoint.rotation);

        if (tankMode) {
            turretObject = GameObject.FindGameObjectWithTag("Turret").gameObject;
        }
		
        int tgtCounter = 0;

        //Turn off wheel renders
        EVP.VehicleController eoVC = editingObject.GetComponent<EVP.VehicleController>();      

        foreach (EVP.Wheel w in eoVC.wheels) {
            w.wheelTransform.GetComponent<MeshRenderer>().enabled = false;
            //The first four wheels are camera targets, the last one is the body
            if (tgtCounter < camTargets.Length - 1) {
                camTargets[tgtCounter] = w.wheelTransform.transform;
            }
            tgtCounter++;
        }

        //Turn off controller/rigidbody
        MonoBehaviour[] scr = editingObject.GetComponents<MonoBehaviour>();

        // Disables every script on the vehicle root, including its vehicle controller, so no
        // driving logic runs while editing.
        foreach (MonoBehaviour m in scr) {
            m.enabled = false;
        }

        editingObject.GetComponent<Rigidbody>().isKinematic = true;

        //Save original prefdata
        if (editingObject != null) {
           // The volume is found by tag across the whole scene, and only its first frame is edited
           // and saved.
           eoVolume = GameObject.FindGameObjectWithTag("PicaVoxelVolume").gameObject.GetComponent<Volume>();
           eoFrame = eoVolume.Frames[0];

           SaveOriginalVoxelData();
        }

        //Get prefs
        GetPrefsValues();

        //Setup click classes
        vca.voxelFrameToEdit = eoFrame;
        vca.voxelVolumeToEdit = eoVolume;

        //Camera setup
        orbitCam.Target = editingObject.transform.FindChild("BosstDummy").transform;

        camTargets[4] = editingObject.transform.FindChild("BosstDummy").transform;
        orbitCam.DistanceClamp = new Vector2(4, 8);
        orbitCam.Distance = 6;

        //LeanTapActionSetup
        lta.Prefab = editingObject;
        lta.mainCam = mainCam;

        //Create repeating invoke for saving
        InvokeRepeating("SaveVoxelData", 10f, 10f);
    }
    
    void Start () {

	}
    
    public void SaveOriginalVoxelData() {

        Debug.Log("Saving original data to HEX pref using " + GetOriginalPrefKey());

        byte[] frameBytes = eoFrame.ToCompressedByteArray();

        // Convert to HEX string
        string frameHexString = ByteArrayToHex(frameBytes);

        // Written only when absent, so later visits never replace the first snapshot for this
        // vehicle index.
        if(!PlayerPrefs.HasKey(GetOriginalPrefKey())) {

            PlayerPrefs.SetString(GetOriginalPrefKey(), frameHexString);
        }
    }

    private void LoadVehicleIndex() {

        if(!PlayerPrefs.HasKey("editingVehicleIndex")) {
            vehicleIndex = vehicleIndexOverride;
        }
        else
        { 
            vehicleIndex = PlayerPrefs.GetInt("editingVehicleIndex");
        }

        // GetInt yields 0 when the prefixed key is missing, so game mode 0 is the default.
        gameMode = PlayerPrefs.GetInt(PlayersList.Instance.getPrefsPrefix() + "SelectedGameType");
    }

    private void GetPrefsValues() {

        // currentPrefData only mirrors the stored string, empty when nothing was saved; nothing
        // here applies it to the frame.
        if (!PlayerPrefs.HasKey(prefDataKey + "_" + vehicleIndex)) {    
            currentPrefData = string.Empty;
        }
        else {
            currentPrefData = PlayerPrefs.GetString(prefDataKey + "_" + vehicleIndex);
        }       
    }
    
    public string GetCurrentPrefKey() {
        return (prefDataKey + "_" + vehicleIndex);
    }

    public string GetOriginalPrefKey() {
        return (originalPrefDataKey + "_" + vehicleIndex);
    }

	// Update is called once per frame
	void Update () {

    }
    public string ByteArrayToHex(byte[] ba) {

        // BitConverter joins byte pairs with dashes, e.g. {0x0A, 0xFF} becomes "0A-FF", and
        // removing the dashes leaves "0AFF", two characters per byte.
        string hex = System.BitConverter.ToString(ba);

        return hex.Replace("-", string.Empty);
    }

    public byte[] StringToByteArray(string hex) {

        // Reverses ByteArrayToHex: "0AFF" yields {0x0A, 0xFF}; an odd-length string throws on its
        // last single character.
        int numChars = hex.Length;

        byte[] bytes = new byte[numChars / 2];

        for (int i = 0; i < numChars; i += 2) {

            bytes[i / 2] = System.Convert.ToByte(hex.Substring(i, 2), 16);

        }

        return bytes;

    }

    public void ReloadOriginalData() {

        // Drops the saved edit for this vehicle and reloads the scene, so Awake respawns the
        // vehicle from scratch.
        if (PlayerPrefs.HasKey(GetCurrentPrefKey())) {
           PlayerPrefs.DeleteKey(GetCurrentPrefKey());
        }

        UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);

    }

	public void ToggleClickAction()
	{
        // Cycles 0 → 1 → 2 → 0 over the three enum values, setting the mode, the button colour and
        // its sprite to match.
        int enumSize = System.Enum.GetValues(typeof(ClickAction)).Length;

        clickActionIndex++;

		//Reset index if failure
        if(clickActionIndex > (enumSize - 1))
        {
            clickActionIndex = 0;
        }

        if(clickActionIndex == 0)
        {
            activeClickAction = ClickAction.Add;
			toggleColors.normalColor = addColor;
			toggleModeButton.colors = toggleColors;
			toggleModeSprite.sprite = addSprite;
			
        }
        if(clickActionIndex == 1)
        {
            activeClickAction = ClickAction.Remove;
			toggleColors.normalColor = removeColor;
			toggleModeButton.colors = toggleColors;
			toggleModeSprite.sprite = removeSprite;
        }
        if(clickActionIndex == 2)
        {
            activeClickAction = ClickAction.Paint;
			toggleColors.normalColor = paintColor;
			toggleModeButton.colors = toggleColors;
			toggleModeSprite.sprite = paintSprite;
        }
	}

	public void ToggleEditMode()
	{
    }

	public void SetActiveColor(string rgbString)
	{

		string[] rgbParsed = rgbString.Split(',');

        // Expects "r,g,b" in 0–255; e.g. "255,51,0" becomes Color(1, 0.2, 0) with alpha 1, and
        // fewer than three parts throws.
        float fR = float.Parse(rgbParsed[0]);
        float fG = float.Parse(rgbParsed[1]);
        float fB = float.Parse(rgbParsed[2]);

        fR = fR / 255;
        fG = fG / 255;
        fB = fB / 255;

        vca.activeVoxelColor = new Color(fR, fG, fB);
	}

	public void ToggleArrow()
	{
        // Button colour follows visibility: removeColor when hidden, addColor when shown.
        if (directionArrow.activeInHierarchy) {
            directionArrow.SetActive(false);

            toggleColors.normalColor = removeColor;
            arrowToggleButton.colors = toggleColors;
        } else {
            directionArrow.SetActive(true);

            toggleColors.normalColor = addColor;
            arrowToggleButton.colors = toggleColors;
        }
	}

    public void ToggleTurret() {

		// turretObject is only looked up in Awake when tankMode is on.
		if (turretObject.activeInHierarchy) {
			turretObject.SetActive(false);

			toggleColors.normalColor = removeColor;
			turretToggleButton.colors = toggleColors;
		} else {
			turretObject.SetActive(true);

			toggleColors.normalColor = addColor;
			turretToggleButton.colors = toggleColors;
		}
    }

	public void ToggleWheels()
	{
		EVP.VehicleController eoVC = editingObject.GetComponent<EVP.VehicleController>();
             
        // wheelsOn starts false to match Awake hiding the wheel meshes, so the first press shows
        // them.
        if(wheelsOn) {
            toggleColors.normalColor = removeColor;
            wheelToggleButton.colors = toggleColors;

			foreach (EVP.Wheel w in eoVC.wheels)
			{
				w.wheelTransform.GetComponent<MeshRenderer>().enabled = false;
			}
			
			wheelsOn = false;
		} else {
			
            toggleColors.normalColor = addColor;
            wheelToggleButton.colors = toggleColors;

			foreach (EVP.Wheel w in eoVC.wheels) {
				w.wheelTransform.GetComponent<MeshRenderer>().enabled = true;
			}

			wheelsOn = true;
		}
	}

	public void ToggleCamTarget()
	{
        camTargetIndex++;

		// Wraps after slot 4, giving the order wheel 0–3 then body.
		if(camTargetIndex > 4)
        {
            camTargetIndex = 0;
        }

        orbitCam.Target = camTargets[camTargetIndex];
	}

	public void Back2Menu()
    {
        StartCoroutine(LoadSceneDelayed());
    }

	private IEnumerator LoadSceneDelayed()
	{
		//Save Color data
		SaveVoxelData();

		yield return new WaitForSeconds(0.4f);
		UnityEngine.SceneManagement.SceneManager.LoadScene(0);
	}

	public void SaveVoxelData() {
		byte[] frameBytes = eoFrame.ToCompressedByteArray();
		
		// Convert to HEX string
		string frameHexString = ByteArrayToHex(frameBytes);

        // Overwrites this vehicle's edit on each call, from the timer and from Back2Menu.
        PlayerPrefs.SetString(GetCurrentPrefKey(), frameHexString);
	}
}
