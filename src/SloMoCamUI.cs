/*
 * Shows a background image and a text label and blinks them on and off every 0.3 seconds for as
 * long as the component is enabled; disabling stops the blink and hides both.
 */
using UnityEngine;
using System.Collections;

public class SloMoCamUI : MonoBehaviour {

	public GameObject bgImg;
	public GameObject textLabel;
	Coroutine blinkRoutine;

	void OnEnable()
	{
		bgImg.SetActive(true);
		textLabel.SetActive(true);
		
		blinkRoutine = StartCoroutine(Blink());
	}

	void OnDisable()
	{
		if(blinkRoutine != null)
		{
			StopCoroutine(blinkRoutine);
			blinkRoutine = null;
		}
		bgImg.SetActive(false);
		textLabel.SetActive(false);
	}

	IEnumerator Blink()
	{
		while(true)
		{
			yield return new WaitForSeconds(.3f);
			bgImg.SetActive(false);
			textLabel.SetActive(false);
			yield return new WaitForSeconds(.3f);
			bgImg.SetActive(true);
			textLabel.SetActive(true);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
