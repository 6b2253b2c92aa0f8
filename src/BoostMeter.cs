/*
 * Keeps a UI slider in step with the player's boost. After a short wait it finds the player's
 * handler and this object's slider and sets the slider's range to the total boost. Each in-game
 * frame it then copies the current boost into the slider and swaps the fill colour.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class BoostMeter : MonoBehaviour {

	public PlayerHandler ph;
	public Slider bs;
	Image fillSprite;

	Color fillMainColor;
	public Color fillAltColor = Color.gray;

	void Start () {
		StartCoroutine (GetPlayerData ());
	}

	IEnumerator GetPlayerData () {
		// Until this wait ends, ph and bs stay null (unless set in the inspector), so Update does
		// nothing.
		yield return new WaitForSeconds (0.7f);

		ph = GameManager.I.playerObject.GetComponent<PlayerHandler> ();
		bs = gameObject.GetComponent<Slider> ();

		fillSprite = bs.fillRect.GetComponent<Image> ();
		// The fill's starting colour is kept so it can be restored once boost rises above the
		// threshold.
		fillMainColor = fillSprite.color;

		if (ph != null) {
			bs.maxValue = ph.totalBoost;
			bs.value = ph.currentBoost;
		}
	}

	void Update () {
		if (GameManager.I.inGame && ph != null && bs != null) {
			bs.value = ph.currentBoost;

			// At 50 or less the fill shows fillAltColor. Above 50 it returns to the colour read at
			// setup.
			if (bs.value <= 50) {
				fillSprite.color = fillAltColor;
			} else {
				fillSprite.color = fillMainColor;
			}
		}
	}
}
