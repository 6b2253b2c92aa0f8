/*
 * Switches from the menu to third-person play by hiding the menu and its camera rig and activating
 * the canvas and cameras held by the player object's ThirdPersonController.
 */
using UnityEngine;

public class ThirdPersonManager : MonoBehaviour
{
    private static ThirdPersonManager _Instance;

    public GameObject mainMenu;
    public GameObject menuCameraRig;
    public ThirdPersonController tpc;

    public static ThirdPersonManager Instance
    {
        get
        {
            // Searched for on first access and cached; returns null while none exists in the
            // scene.
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<ThirdPersonManager>();
            }

            return _Instance;
        }
    }

	void Start () {
	
	}
	
    public void StartThirdPersonGame()
    {
        if(GameManager.I.playerObject != null)
        {
            tpc = GameManager.I.playerObject.GetComponent<ThirdPersonController>();

            mainMenu.SetActive(false);
            menuCameraRig.SetActive(false);

            tpc.playerCanvas.SetActive(true);
            tpc.uiCam.SetActive(true);
            tpc.mainCam.SetActive(true);
        }
    }
}
