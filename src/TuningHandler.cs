/*
 * Drives the tuning screen for one car: choosing a part slot, cycling through its variants, buying
 * one, and moving the camera between an orbit view and a follow view on the chosen slot.
 * setCarGameObject must run first to supply the TuningController whose tp list SelectTunePart
 * searches. SelectTunePart switches to the buy controls and the follow camera; BackFromTuningBuy
 * and BuySelectedPart switch back. Purchases are stored in PlayerPrefs under the same per-car part
 * key that TuningPart reads on start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using System.Collections.Generic;

public class TuningHandler : ALRORIOSingleton<TuningHandler> {

	public int selectedCarIndex;

	public GameObject tuningControls;
	public GameObject buyControls;

	public GameObject buyButton;
	public Text priceLabel;
	public Sprite buyOn;
	public Sprite buyOff;

	public int playerCash;

	private CamHelper ch;

	public TuningController tc;
	public TuningPart selectedPart;
	public SmootherFollow sf;
	public OrbitCamera oc;
	public Transform cameraTargets;
	public Transform startingTarget;
	public Transform flyingTarget;
	public Transform currentTargetPart;
	public bool switchingCam;
	/// <summary>
	/// Units per second that flyingTarget moves toward the selected camera target.
	/// </summary>
	public float speed = 3.0F;

	void Start() {
		currentTargetPart = startingTarget;
		buyControls.SetActive(false);
		sf.enabled = false;
		oc.enabled  = true;
	}

	void Update() {

		// MoveTowards never overshoots. With speed 3 and a 0.02 s frame, the target moves at most
		// 0.06 units per frame until it arrives.
		float step = speed * Time.deltaTime;
		flyingTarget.position = Vector3.MoveTowards (flyingTarget.position, currentTargetPart.position, step);

		// Mathf.Lerp clamps t to 0..1, so once Time.time passes one second, each follow setting is
		// set straight to the CamHelper value during the switch window.
		if (switchingCam) {
			sf.distance = Mathf.Lerp (sf.distance, ch.distance, Time.time);
			sf.maxDriftRange = Mathf.Lerp (sf.maxDriftRange, ch.maxDriftRange, Time.time);
			sf.angleX = Mathf.Lerp (sf.angleX, ch.angleX, Time.time);
			sf.angleY = Mathf.Lerp (sf.angleY, ch.angleY, Time.time);
		}
	}

	/// <summary>
	/// Stores the car's TuningController and copies the active car index and coin count from
	/// ShopManager. playerCash is not refreshed anywhere else in this class.
	/// </summary>
	public void setCarGameObject(GameObject car) {
		tc = car.GetComponent<TuningController>();
		selectedCarIndex = ShopManager.Instance.activePlayerIndex;
		playerCash = ShopManager.Instance.playerCoins;
		sf.target = flyingTarget;
		oc.target = car.transform;
	}

	/// <summary>
	/// Picks the part whose name contains goName, and the last match wins because the loop never
	/// stops early. The camera target must match goName exactly.
	/// </summary>
	public void SelectTunePart(string goName) {
		foreach (TuningPart part in tc.tp) {
			if (part.gameObject.name.Contains (goName)) {
				selectedPart = part;
				Debug.Log ("Tuning selected for " + part.gameObject.name);
			}
		}
		foreach (Transform t in cameraTargets) {
			if (t.gameObject.name == goName) {
				currentTargetPart = t;
				sf.target = flyingTarget;
				StartCoroutine (SwitchCamSettings(t.gameObject ));
			}
		}
		sf.ChangeTarget ();
		buyControls.SetActive (true);
		tuningControls.SetActive (false);
		sf.enabled = true;
		oc.enabled  = false;

		// The buy button is greyed out when the price exceeds the cash copied in setCarGameObject.
		if (playerCash < selectedPart.partChangePrice) {
			buyButton.GetComponent<Image> ().sprite = buyOff;
			buyButton.GetComponent<Button> ().enabled = false;
		} else {
			buyButton.GetComponent<Image> ().sprite = buyOn;
			buyButton.GetComponent<Button> ().enabled = true;
		}

		priceLabel.text = "$" + selectedPart.partChangePrice.ToString ();

		// The price and buy button are hidden when no variant is active (999) or when the shown
		// variant is the one already owned.
		if (selectedPart.activePartIndex == 999 || selectedPart.oldActivePartIndex == selectedPart.activePartIndex) {
			buyButton.SetActive (false);
			priceLabel.transform.parent.parent.gameObject.SetActive (false);
		} else {
			buyButton.SetActive (true);
			priceLabel.transform.parent.parent.gameObject.SetActive (true);
		}
	
	}

	/// <summary>
	/// StartCoroutine runs this body up to the yield immediately, so ch is set before Update reads
	/// it. Update then blends toward ch for one second.
	/// </summary>
	IEnumerator SwitchCamSettings(GameObject g) {
		switchingCam = true;
		ch = g.GetComponent<CamHelper> ();
		yield return new WaitForSeconds (1);
		switchingCam = false;
	}
		
	/// <summary>
	/// Moves to the next variant and repeats SelectTunePart's visibility and affordability checks
	/// for it.
	/// </summary>
	public void NextPart() {
		selectedPart.NextPart ();
		if (selectedPart.activePartIndex == 999 || selectedPart.oldActivePartIndex == selectedPart.activePartIndex) {
			buyButton.SetActive (false);
			priceLabel.transform.parent.parent.gameObject.SetActive (false);
		} else {
			buyButton.SetActive (true);
			priceLabel.transform.parent.parent.gameObject.SetActive (true);
		}

		if (playerCash < selectedPart.partChangePrice) {
			buyButton.GetComponent<Image> ().sprite = buyOff;
			buyButton.GetComponent<Button> ().enabled = false;
		} else {
			buyButton.GetComponent<Image> ().sprite = buyOn;
			buyButton.GetComponent<Button> ().enabled = true;
		}

	}

	/// <summary>
	/// Same as NextPart, stepping backwards.
	/// </summary>
	public void PrevPart() {
		selectedPart.PrevPart ();
		if (selectedPart.activePartIndex == 999 || selectedPart.oldActivePartIndex == selectedPart.activePartIndex) {
			buyButton.SetActive (false);
			priceLabel.transform.parent.parent.gameObject.SetActive (false);
		} else {
			buyButton.SetActive (true);
			priceLabel.transform.parent.parent.gameObject.SetActive (true);
		}

		if (playerCash < selectedPart.partChangePrice) {
			buyButton.GetComponent<Image> ().sprite = buyOff;
			buyButton.GetComponent<Button> ().enabled = false;
		} else {
			buyButton.GetComponent<Image> ().sprite = buyOn;
			buyButton.GetComponent<Button> ().enabled = true;
		}
	}

	/// <summary>
	/// Leaves the buy view without buying: restores the orbit camera and reverts the part to its
	/// owned variant through NoPartChange.
	/// </summary>
	public void BackFromTuningBuy() {
		tuningControls.SetActive (true);
		buyControls.SetActive (false);
		oc.enabled  = true;
		sf.enabled = false;
		sf.target = startingTarget;
		selectedPart.NoPartChange ();
	}

	/// <summary>
	/// Saves the shown variant's index for this car and part name. It then marks that variant as
	/// owned, so the buy button hides on the next check.
	/// </summary>
	public void BuySelectedPart() {
		Debug.Log ("Bought: " + selectedPart.name + ", partIndex: " + selectedPart.activePartIndex + ", price: " + selectedPart.partChangePrice);
	
		PlayerPrefs.SetInt (PlayersList.Instance.getPrefsPrefix() + "_carIndex_" + selectedCarIndex + "_part_" + selectedPart.gameObject.name, selectedPart.activePartIndex);

		selectedPart.oldActivePart = selectedPart.currentActivePart;
		selectedPart.oldActivePartIndex = selectedPart.activePartIndex;
		buyControls.SetActive (false);

		StartCoroutine (ReturnCamDelayed ());
	}

	/// <summary>
	/// Brings back the tuning controls and the orbit camera two seconds after a purchase.
	/// </summary>
	IEnumerator ReturnCamDelayed() {
		yield return new WaitForSeconds (2);
		tuningControls.SetActive (true);
		oc.enabled  = true;
		sf.enabled = false;
		sf.target = startingTarget;
	}
}
