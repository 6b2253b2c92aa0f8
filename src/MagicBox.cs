/*
 * AnimateBox starts the platform animation through the PlatformEngaged flag. DisplayScore swaps
 * the lose label for the win label and passes the score to a DisplayTotal beneath it, if one
 * exists.
 */
using UnityEngine;


public class MagicBox : MonoBehaviour {

	public GameObject platform;

	public GameObject winLabel;
	public GameObject looseLabel;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void AnimateBox(){
	
		platform.GetComponent<Animator>().SetBool("PlatformEngaged", true);
	}

	public void DisplayScore(int score)
	{
		looseLabel.SetActive(false);

		winLabel.SetActive(true);

		if(winLabel.GetComponentInChildren<DisplayTotal>())
			winLabel.GetComponentInChildren<DisplayTotal>().Display(score);
	}
}
