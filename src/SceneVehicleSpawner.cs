/*
 * Puts the vehicle chosen in the shop into a gameplay scene. Awake instantiates the PlayersList
 * entry saved as RealPlayerIndex at startingPosition, tags it Player, hands it to GameManager and
 * points the vehicle camera at it, so that the other objects find it from their Start on. Start,
 * once every Awake has run, tells GameManager the player is ready (the semaphore, then
 * brakeOnStart cleared) and gives the car to the scene's ArenaHandler, if any, which spawns the
 * AI.
 */
using UnityEngine;

public class SceneVehicleSpawner : MonoBehaviour {

	private static SceneVehicleSpawner _Instance;

	public static SceneVehicleSpawner Instance {
		get {
			if(_Instance == null){
				_Instance = FindObjectOfType<SceneVehicleSpawner> ();
			}
			return _Instance;
		}
	}

	public Transform startingPosition;
	public int currentPlayerIndex;

	private GameObject playerObject;

	void Awake () {
		this.currentPlayerIndex = PlayerPrefs.GetInt (PlayersList.Instance.getPrefsPrefix () + "CarIndex");
		int realPlayerIndex = PlayerPrefs.GetInt (PlayersList.Instance.getPrefsPrefix () + "RealPlayerIndex");

		this.playerObject = Instantiate (PlayersList.Instance.player [realPlayerIndex].prefab, this.startingPosition.position, this.startingPosition.rotation);
		this.playerObject.tag = "Player";

		GameManager.I.playerObject = this.playerObject;

		GameManager.I.vcc.target = this.playerObject.transform;
	}

	void Start () {
		GameManager.I.SetPlayerReady ();

		ArenaHandler arenaHandler = FindObjectOfType<ArenaHandler> ();
		if (arenaHandler != null) {
			arenaHandler.playerCar = this.playerObject;
			arenaHandler.SpawnAI ();
		}
	}
}
