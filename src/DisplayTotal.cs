/*
 * Shows a coin total in the attached Text, fetching that component on first use.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayTotal : MonoBehaviour {

	Text label;

	public void Display(int totalCoins)
	{
		if(!label)
			label = GetComponent<Text>();

		if(label.text != totalCoins.ToString())
			label.text = totalCoins.ToString();
	}
}
