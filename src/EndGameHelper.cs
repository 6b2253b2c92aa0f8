/*
 * Reveals the end screen in stages: one second after Start the stepOne objects appear, then
 * stepTwo, stepThree and the buttons follow one second apart, the buttons at four seconds.
 */
using System.Collections;
using UnityEngine;

public class EndGameHelper : MonoBehaviour {

	public GameObject[] stepOne;
	public GameObject[] stepTwo;
	public GameObject[] stepThree;
	public GameObject[] buttons;
	
	void Start () {
	
		StartCoroutine(EnableThingsDelayed());
	}
	
	IEnumerator EnableThingsDelayed()
	{
		// WaitForSeconds uses scaled time, so a zero Time.timeScale holds the sequence.
		yield return new WaitForSeconds(1f);
		foreach(GameObject go in stepOne)
		{
			go.SetActive(true);
		}
		yield return new WaitForSeconds(1f);
		foreach(GameObject go in stepTwo)
		{
			go.SetActive(true);
		}
		yield return new WaitForSeconds(1f);
		foreach(GameObject go in stepThree)
		{
			go.SetActive(true);
		}
		yield return new WaitForSeconds(1f);
		foreach(GameObject go in buttons)
		{
			go.SetActive(true);
		}
	}
}
