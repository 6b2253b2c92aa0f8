/*
 * Runs an arena intro. Start launches CountDown, which hides the controller HUD, waits
 * countDownTimer seconds, then swaps the intro camera for the gameplay camera, points every name
 * tag at it and hands control to the player and AI cars. SpawnAI must run before the countdown
 * ends, because it creates the cars and fills allAiCars and nametags, which CountDown walks.
 * SkipIntro performs the same handover at once. LevelProgress counts AI deaths and sends GameWin
 * to the player car when all are gone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ArenaHandler : MonoBehaviour {

	internal GameObject playerCar;
	public GameObject[] aiCar;
	public Transform[] aiSpawn;
	private List<GameObject> allAiCars = new List<GameObject>();
	public int countDownTimer = 5;
	public Text[] AIBoardLabels;
	public Camera introCamera;
	public Camera gameplayCamera;

	public GameObject controllerHUD;

	private int diedAICars;

	internal AINameTag[] nametags;

	void Awake()
	{
		// The gameplay camera sits under the object tagged MainCamera; switching it off here
		// leaves only the intro camera rendering until the handover.
		gameplayCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponentInChildren<Camera>();

		gameplayCamera.gameObject.SetActive(false);
	}
	// Use this for initialization
	void Start () {

		StartCoroutine("CountDown");
	
	}

	public void SpawnAI(){
	
		// Randomizes which spawn point each AI car takes, so aiSpawn needs at least as many
		// entries as aiCar.
		reshuffle(aiSpawn);


		playerCar.SendMessage("DisableController");

		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<EVP.VehicleCameraController>().enabled = false;

		List<Transform> waypoints = new List<Transform>();

		waypoints.Add(playerCar.transform);

		for(int i =0; i < aiCar.Length; i++){
		
			GameObject curCar = Instantiate(aiCar[i],aiSpawn[i].transform.position, aiSpawn[i].transform.rotation) as GameObject;

			curCar.GetComponent<SAICSmartAICar>().canControl = false;

			curCar.GetComponent<SAICSmartAICar>().AIIndex = i;


			waypoints.Add(curCar.transform);

			allAiCars.Add(curCar);

		}


		for(int i = 0; i < aiCar.Length; i++){
		
			// Each AI chases a transform drawn uniformly from the player and every spawned AI car,
			// its own included.
			allAiCars[i].GetComponent<SAICSmartAICar>().waypoint = waypoints[Random.Range(0,waypoints.Count)];
		}

		nametags 	= FindObjectsOfType<AINameTag>();


		foreach(AINameTag t in nametags){

			t.cam = introCamera.transform;

		}
	}

	void reshuffle(Transform[] trans)
	{
		for (int t = 0; t < trans.Length; t++ )
		{
			Transform tmp = trans[t];
			// Swaps slot t with a random slot from t to the end, so every order of spawn points is
			// equally likely.
			int r = Random.Range(t, trans.Length);
			trans[t] = trans[r];
			trans[r] = tmp;

		}
	}
	
	// Update is called once per frame
	void Update () {
		// A wrecked opponent leaves the list as it is counted, so each wreck counts once.
		foreach (GameObject g in allAiCars.FindAll (car => car.GetComponent<DamageManager> ().isDead)) {
			allAiCars.Remove (g);
			LevelProgress ();
		}
	}

	IEnumerator CountDown(){

		yield return new WaitForEndOfFrame();

		controllerHUD.SetActive(false);

		yield return new WaitForSeconds(countDownTimer);

		introCamera.gameObject.SetActive(false);

		gameplayCamera.gameObject.SetActive(true);

		foreach(AINameTag t in nametags){
		
			t.cam = gameplayCamera.transform;
		}

		foreach(GameObject g in allAiCars){
		
			g.GetComponent<SAICSmartAICar>().canControl = true;
		}

		playerCar.SendMessage("EnableController");

		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<EVP.VehicleCameraController>().enabled = true;


		introCamera.gameObject.SetActive(false);


		controllerHUD.SetActive(true);
	}

	void LevelProgress()
	{
		diedAICars++;

		// The test is exact equality, so GameWin is sent once, when the count first reaches
		// aiCar.Length.
		if(diedAICars == aiCar.Length)
			playerCar.SendMessage("GameWin");
	}

	public void SkipIntro ()
	{
		introCamera.gameObject.SetActive(false);
		
		gameplayCamera.gameObject.SetActive(true);
		
		foreach(AINameTag t in nametags){
			
			t.cam = gameplayCamera.transform;
		}
		
		foreach(GameObject g in allAiCars){
			
			g.GetComponent<SAICSmartAICar>().canControl = true;
		}
		
		playerCar.SendMessage("EnableController");
		
		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<EVP.VehicleCameraController>().enabled = true;

		controllerHUD.SetActive(true);
	}
}
