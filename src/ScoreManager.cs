using UnityEngine;

public class ScoreManager : MonoBehaviour {

	public float currentScore;				// Current score for the game

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
