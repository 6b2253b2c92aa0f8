using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShootUITimeout : MonoBehaviour {

	public bool isCooling;
	public int alphaValue;
	public float timer;
	public float timerLimit = 1.0f;						// Cooldown time in seconds before the button is enabled again

	// Use this for initialization
	void Start () {
		timer = 0;
		isCooling = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (isCooling) {
			timer += Time.deltaTime;
			Image image = GetComponent <Image> ();
			Color tempColor = image.color;
			tempColor.a = (1.0f / 255.0f) * timer * 255;
			image.color = new Color(255, 255, 255, tempColor.a);
		}

	}

	// Disables the button and applies cooldown
	public void Cooldown() {
		GetComponent<Button> ().enabled = false;
		Image image = GetComponent <Image> ();
		Color tempColor = image.color;
		tempColor.a = 120;
		image.color = new Color (255, 255, 255, tempColor.a);
		isCooling = true;
		StartCoroutine (EndCooling ());
	}

	private IEnumerator EndCooling () {
		yield return new WaitForSeconds(timerLimit);
		isCooling = false;
		timer = 0;
		this.GetComponent<Button> ().enabled = true;
	}




}
