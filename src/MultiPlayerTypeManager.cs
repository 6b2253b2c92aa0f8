/*
 * Swaps the player between the primary vehicle from GameManager and a second, prefab-spawned body
 * of a chosen type. Start reads the player index, takes the primary player and calls
 * PrepareAltPlayer, which parks the alternate inactive and kinematic. SwitchPlayerType toggles on
 * isAltActive: it hides one body and its controls and moves the other into its pose. It then shows
 * that body and its blob, and has the camera set up again.
 */
using UnityEngine;
using EVP;

public class MultiPlayerTypeManager : MonoBehaviour 
{

	private static MultiPlayerTypeManager _Instance;
	public static MultiPlayerTypeManager Instance
	{
		get
		{
			// Found by scene search and then cached; if none exists it stays null and each access
			// searches again.
			if(_Instance == null)
				_Instance = FindObjectOfType<MultiPlayerTypeManager>();
			
			return _Instance;
		}
	}

	[Header("Player Settings")]
	public GameObject primaryPlayer;
	public enum Type {Car, Heli, Airplane, Tank, Bike, Weapon, Character, Hover, Highway};
	public Type altPlayerType;
	public GameObject altPlayerPrefab;
	GameObject activeAltPlayer;
	public GameObject[] primaryControls, altControls;
	public bool isAltActive;

	[Header("Spawn Settings")]
	public int realPlayerIndex;
	public float offsetY = 1f;

	void Start () 
	{
		realPlayerIndex = PlayerPrefs.GetInt(PlayersList.Instance.getPrefsPrefix() + "RealPlayerIndex");
		primaryPlayer = GameManager.I.playerObject;
		PrepareAltPlayer();
	}

	public void PrepareAltPlayer()
	{
		if (!activeAltPlayer)
		{
			// Spawned only when not yet created, so repeated calls reuse the same instance.
			activeAltPlayer = Instantiate(altPlayerPrefab, new Vector3 (0, 0, 0), Quaternion.identity);
		}
				
		if (activeAltPlayer.GetComponent<Rigidbody>())
		{
			activeAltPlayer.GetComponent<Rigidbody>().isKinematic = true;
		}

		isAltActive = false;	
			
		activeAltPlayer.SetActive(false);
		
		MonoBehaviour[] scripts = activeAltPlayer.GetComponents<MonoBehaviour>();
		
		foreach (MonoBehaviour script in scripts)
		{
			// Scripts are enabled while the object is inactive, so they start running only once
			// SwitchPlayerType activates it.
			script.enabled = true;
		}
	}

	public void SwitchPlayerType()
	{
		if (isAltActive)
		{
			activeAltPlayer.SetActive(false);

			foreach(GameObject go in altControls)
			{
				go.SetActive(false);
			}

			foreach (GameObject go in primaryControls)
			{
				go.SetActive(true);
			}

			// The primary takes over the alternate's pose, and the alternate is parked at the
			// origin.
			primaryPlayer.transform.position = activeAltPlayer.transform.position;
			primaryPlayer.transform.rotation = activeAltPlayer.transform.rotation;
			
			activeAltPlayer.transform.position = new Vector3 (0, 0, 0);
			activeAltPlayer.transform.rotation = Quaternion.identity;

			primaryPlayer.SetActive(true);

			isAltActive = false;

			// Requires a BlobFollow component on both bodies; only its blob object may be unset.
			if (activeAltPlayer.GetComponent<BlobFollow>().blob)
			{
				activeAltPlayer.GetComponent<BlobFollow>().blob.SetActive(false);
			}

			if (primaryPlayer.GetComponent<BlobFollow>().blob)
			{
				primaryPlayer.GetComponent<BlobFollow>().blob.SetActive(true);
			}

			GameManager.I.vcc.GetComponent<CameraSwitch>().SetupCamera();
		}
		else
		{
			primaryPlayer.SetActive(false);

			foreach(GameObject go in primaryControls)
			{
				go.SetActive(false);
			}

			foreach (GameObject go in altControls)
			{
				go.SetActive(true);
			}
				
			// Places the alternate offsetY above the primary, e.g. primary at y 2 with offsetY 1
			// gives y 3.
			activeAltPlayer.transform.position = new Vector3 (primaryPlayer.transform.position.x, primaryPlayer.transform.position.y + offsetY, primaryPlayer.transform.position.z);
			activeAltPlayer.transform.rotation = primaryPlayer.transform.rotation;

			if (activeAltPlayer.GetComponent<Rigidbody>())
			{
				// Physics is turned on only now, after the body is placed, and PrepareAltPlayer
				// turns it off again.
				activeAltPlayer.GetComponent<Rigidbody>().isKinematic = false;
			}

			primaryPlayer.transform.position = new Vector3 (0, 0, 0);
			primaryPlayer.transform.rotation = Quaternion.identity;

			activeAltPlayer.SetActive(true);

			if (primaryPlayer.GetComponent<BlobFollow>().blob)
			{
				primaryPlayer.GetComponent<BlobFollow>().blob.SetActive(false);
			}

			if (activeAltPlayer.GetComponent<BlobFollow>().blob)
			{
				activeAltPlayer.GetComponent<BlobFollow>().blob.SetActive(true);
			}

			isAltActive = true;
            
			GameManager.I.vcc.GetComponent<CameraSwitch>().SetupCamera();
		}
	}

	void Update () 
	{
		
	}
}
