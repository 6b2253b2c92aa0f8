/*
 * Holds two Text references and a format string padding two numbers to two digits.
 */
using UnityEngine;
using UnityEngine.UI;

public class RaceInfoUI : MonoBehaviour {

    Text label;
    public Text unlockedYeah;
	void Start () 
	{
	}
        public const string format = "{0:00}:{1:00}";
}
