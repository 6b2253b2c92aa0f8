/*
 * Shows and sells three stat upgrades for one vehicle in a shop panel: top speed, drive force and
 * aim speed. PullData loads coins from ShopManager and the upgrade counts from PlayerPrefs, then
 * fills the sliders, button states, price labels and a random hint. Each Upgrade method spends
 * coins, stores the new count and redraws through SetSliderValues, which also calls SetIcons. A
 * stat's value is its starting value for the car plus its factor times its upgrade count.
 * SaveDataForSelectedVehicle writes those computed values back to PlayerPrefs, and every key
 * carries PlayersList's prefix and the car index plus 100.
 */
using UnityEngine;
using UnityEngine.UI;

public class TankUpgradeHandler : MonoBehaviour {

	[Header ("Debug")]
	public int selectedCarIndex = 0;
	public int playerCash;
	/// <summary>
	/// Upgrades bought per stat, from 0 up to maxUpgrades; each one adds that stat's factor once to
	/// its starting value.
	/// </summary>
	public int currentSpeedUpgradeIndex;
	public int currentForceUpgradeIndex;
	public int currentAimSpeedUpgradeIndex;

	[Header ("Max Values")]
	public float maxTopSpeed;
	public float maxDriveForce;
	public float maxAimSpeed;
	/// <summary>
	/// One cap for all three stats; a stat stops being buyable once its count reaches it.
	/// </summary>
	public int maxUpgrades;

	/// <summary>
	/// The starting and price arrays are indexed by selectedCarIndex, without the 100 offset, so
	/// each needs an entry for every car index in use.
	/// </summary>
	[Header ("Starting Values")]
	public float[] startingTopSpeeds;
	public float[] startingDriveForces;
	public float[] startingAimSpeeds;

	[Header ("Upgrade Factors")]
	public float topSpeedUpgFactor;
	public float driveForceUpgFactor;
	public float aimSpeedUpgFactor;

	/// <summary>
	/// Prices are per car, not per level, so the next upgrade of a stat costs the same whatever its
	/// current count.
	/// </summary>
	[Header ("Price Settings")]
	public int[] priceTopSpeed;
	public int[] priceDriveForce;
	public int[] priceAimSpeed;

	[Header ("References")]
	public Slider speedSlider;
	public Slider forceSlider;
	public Slider aimSpeedSlider;
	public Text speedPriceLabel;
	public Text forcePriceLabel;
	public Text aimSpeedPriceLabel;
	public Image speedBuyImage;
	public Image forceBuyImage;
	public Image aimSpeedBuyImage;
	/// <summary>
	/// Copied from upgButton in Start. ColorBlock is a struct, so SetIcons edits this copy and
	/// assigns it to each buy button, and the normal and disabled colors it sets stay in the copy
	/// for later calls.
	/// </summary>
	private ColorBlock upgColors;
	public Button upgButton;
	public Color upgOnColor;
	public Color upgOffColor;
	private Color upgColor;
	public Sprite maxOutImage;
	public Sprite noBuyImage;
	public Sprite buyImage;
	public Text hintLabel;
	[Header ("Hints")]
	public string[] hints;

	void Start () {
		// SetIcons assigns upgColors to the buy buttons, so it relies on this copy being taken
		// first.
		upgColors = upgButton.colors;
	}

	/// <summary>
	/// Refreshes the whole panel from saved state. A missing PlayerPrefs key reads as 0, which
	/// means no upgrades have been bought for that stat.
	/// </summary>
	public void PullData() {
		selectedCarIndex = GetSelectedCarIndex ();
		playerCash = ShopManager.Instance.playerCoins;

		// Keys use the car index plus 100, so car 0 reads prefix + "SpeedIndex_100". The index is
		// put back right after, because the arrays below are indexed without the offset.
		selectedCarIndex += 100;
		currentSpeedUpgradeIndex = PlayerPrefs.GetInt (PlayersList.Instance.getPrefsPrefix() + "SpeedIndex_" + selectedCarIndex.ToString());
		currentForceUpgradeIndex = PlayerPrefs.GetInt (PlayersList.Instance.getPrefsPrefix() + "ForceIndex_" + selectedCarIndex.ToString());
		currentAimSpeedUpgradeIndex = PlayerPrefs.GetInt (PlayersList.Instance.getPrefsPrefix() + "AimSpeedIndex_" + selectedCarIndex.ToString());
		selectedCarIndex -= 100;
	
		// SetSliderValues also calls SetIcons, so the button states follow the counts and cash
		// that were just loaded.
		SetSliderValues ();
		SetNextUpgradePrices ();
		SetHint ();
	}

	/// <summary>
	/// Clears only the in-memory counts and leaves PlayerPrefs unchanged, so the next PullData
	/// reloads the saved counts.
	/// </summary>
	public void BackToShowRoom() {
		currentSpeedUpgradeIndex = 0;
		currentForceUpgradeIndex = 0;
		currentAimSpeedUpgradeIndex = 0;
	}

	/// <summary>
	/// Each stat is drawn as its start plus factor times count; start 40, factor 5 and count 2 give
	/// 50. With wholeNumbers on, the slider rounds the value and clamps it to maxValue.
	/// </summary>
	public void SetSliderValues() {
		speedSlider.wholeNumbers = true;
		speedSlider.maxValue = maxTopSpeed;
		speedSlider.value = startingTopSpeeds [selectedCarIndex] +  (topSpeedUpgFactor * currentSpeedUpgradeIndex);

		forceSlider.wholeNumbers = true;
		forceSlider.maxValue = maxDriveForce;
		forceSlider.value = startingDriveForces [selectedCarIndex] + (driveForceUpgFactor * currentForceUpgradeIndex);

		aimSpeedSlider.wholeNumbers = true;
		aimSpeedSlider.maxValue = maxAimSpeed;
		aimSpeedSlider.value = startingAimSpeeds [selectedCarIndex] + (aimSpeedUpgFactor * currentAimSpeedUpgradeIndex);

		SetIcons ();
	}

	/// <summary>
	/// Puts each stat's buy button in one of three states, tested in this order. It is buyable when
	/// the count is below the cap and cash covers the price. It is maxed out when the count reaches
	/// the cap, showing the "Text" child instead of "Image". Otherwise it is unaffordable: disabled
	/// and tinted with upgOffColor.
	/// </summary>
	public void SetIcons() {
		if (currentSpeedUpgradeIndex < maxUpgrades && playerCash >= priceTopSpeed[selectedCarIndex]) {
			speedBuyImage.GetComponent<Button> ().interactable = true;
			upgColors.normalColor = upgOnColor;
			speedBuyImage.GetComponent<Button> ().colors = upgColors;
			speedBuyImage.transform.FindChild ("Image").GetComponent<Image> ().enabled = true;
			speedBuyImage.transform.FindChild ("Text").GetComponent<Text> ().enabled = false;

		} else if (currentSpeedUpgradeIndex >= maxUpgrades) {
			speedBuyImage.GetComponent<Button> ().interactable = false;
			speedBuyImage.transform.FindChild ("Image").GetComponent<Image> ().enabled = false;
			speedBuyImage.transform.FindChild ("Text").GetComponent<Text> ().enabled = true;
		} else if (playerCash <= priceTopSpeed[selectedCarIndex]) {
			speedBuyImage.GetComponent<Button> ().interactable = false;
			speedBuyImage.transform.FindChild ("Image").GetComponent<Image> ().enabled = true;
			speedBuyImage.transform.FindChild ("Text").GetComponent<Text> ().enabled = false;
			upgColors.disabledColor = upgOffColor;
			speedBuyImage.GetComponent<Button> ().colors = upgColors;
		}
			
		if (currentForceUpgradeIndex < maxUpgrades && playerCash >= priceDriveForce[selectedCarIndex]) {
			upgColors.normalColor = upgOnColor;
			forceBuyImage.GetComponent<Button> ().colors = upgColors;
			forceBuyImage.GetComponent<Button> ().interactable = true;
			forceBuyImage.transform.FindChild ("Image").GetComponent<Image> ().enabled = true;
			forceBuyImage.transform.FindChild ("Text").GetComponent<Text> ().enabled = false;
		} else if (currentForceUpgradeIndex >= maxUpgrades) {
			forceBuyImage.GetComponent<Button> ().interactable = false;
			forceBuyImage.transform.FindChild ("Image").GetComponent<Image> ().enabled = false;
			forceBuyImage.transform.FindChild ("Text").GetComponent<Text> ().enabled = true;
		} else if (playerCash <= priceDriveForce[selectedCarIndex]) {
			forceBuyImage.GetComponent<Button> ().interactable = false;
			forceBuyImage.transform.FindChild ("Image").GetComponent<Image> ().enabled = true;
			forceBuyImage.transform.FindChild ("Text").GetComponent<Text> ().enabled = false;
			upgColors.disabledColor = upgOffColor;
			forceBuyImage.GetComponent<Button> ().colors = upgColors;
		}
		
		if (currentAimSpeedUpgradeIndex < maxUpgrades && playerCash >= priceAimSpeed[selectedCarIndex]) {
			upgColors.normalColor = upgOnColor;
			aimSpeedBuyImage.GetComponent<Button> ().colors = upgColors;
			aimSpeedBuyImage.GetComponent<Button> ().interactable = true;
			aimSpeedBuyImage.transform.FindChild ("Image").GetComponent<Image> ().enabled = true;
			aimSpeedBuyImage.transform.FindChild ("Text").GetComponent<Text> ().enabled = false;
		} else if (currentAimSpeedUpgradeIndex >= maxUpgrades) {
			aimSpeedBuyImage.GetComponent<Button> ().interactable = false;
			aimSpeedBuyImage.transform.FindChild ("Image").GetComponent<Image> ().enabled = false;
			aimSpeedBuyImage.transform.FindChild ("Text").GetComponent<Text> ().enabled = true;
		} else if (playerCash <= priceAimSpeed[selectedCarIndex]) {
			aimSpeedBuyImage.GetComponent<Button> ().interactable = false;
			aimSpeedBuyImage.transform.FindChild ("Image").GetComponent<Image> ().enabled = true;
			aimSpeedBuyImage.transform.FindChild ("Text").GetComponent<Text> ().enabled = false;
			upgColors.disabledColor = upgOffColor;
			aimSpeedBuyImage.GetComponent<Button> ().colors = upgColors;
		}
	}

	/// <summary>
	/// Shows one fixed price per stat for the selected car, such as "$250".
	/// </summary>
	public void SetNextUpgradePrices() {
		speedPriceLabel.text = "$" + priceTopSpeed [selectedCarIndex];
		forcePriceLabel.text = "$" + priceDriveForce [selectedCarIndex];
		aimSpeedPriceLabel.text = "$" + priceAimSpeed [selectedCarIndex];
	}

	public void SetHint() {
		// With int arguments Random.Range excludes the upper bound, so the index stays inside the
		// hints array.
		int rand = Random.Range (0, hints.Length);
		hintLabel.text = "Hint: " + hints [rand];
	}

	/// <summary>
	/// Always returns 0, so PullData and every array lookup use car 0.
	/// </summary>
	public int GetSelectedCarIndex () {
		return 0;
	}

	/// <summary>
	/// Buys one top-speed level only when cash covers the price and the cap isn't reached;
	/// otherwise nothing happens. next equals the count after the increment, and that is the value
	/// saved.
	/// </summary>
	public void UpgradeTopSpeed() {
		if (playerCash >= priceTopSpeed[selectedCarIndex] && currentSpeedUpgradeIndex < maxUpgrades) {
			int next = currentSpeedUpgradeIndex + 1;
			currentSpeedUpgradeIndex++;
			playerCash -= priceTopSpeed[selectedCarIndex];
			// Coins are deducted both locally and in ShopManager. The coin total saved below is
			// written from the local playerCash.
			ShopManager.Instance.playerCoins -= priceTopSpeed[selectedCarIndex];
			// The 100 offset is applied only while building the key, so it matches the key
			// PullData reads.
			selectedCarIndex += 100;

			Debug.Log (PlayersList.Instance.getPrefsPrefix() + "SpeedIndex_" + selectedCarIndex.ToString () + ", upgIndex: " + next);
			PlayerPrefs.SetInt (PlayersList.Instance.getPrefsPrefix() + "SpeedIndex_" + selectedCarIndex.ToString (), next);

			selectedCarIndex -= 100;

			PlayerPrefs.SetInt (PlayersList.Instance.getPrefsPrefix() + "PlayerCoins", playerCash);
			ShopManager.Instance.playerCoinsLabel.text = ShopManager.Instance.playerCoins.ToString();

			// Redraws the sliders and, through SetIcons, the button states with the reduced cash,
			// which can disable the other stats' buttons.
			SetSliderValues ();
		}
	}

	/// <summary>
	/// Same flow as UpgradeTopSpeed, for drive force under the ForceIndex_ key.
	/// </summary>
	public void UpgradeDriveForce () {
		if (playerCash >= priceDriveForce[selectedCarIndex] && currentForceUpgradeIndex < maxUpgrades) {
			int next = currentForceUpgradeIndex + 1;
			currentForceUpgradeIndex++;
			playerCash -= priceDriveForce[selectedCarIndex];
			ShopManager.Instance.playerCoins -= priceDriveForce[selectedCarIndex];
			selectedCarIndex += 100;

			Debug.Log (PlayersList.Instance.getPrefsPrefix() + "ForceIndex_" + selectedCarIndex.ToString () + ", upgIndex: " + next);
			PlayerPrefs.SetInt (PlayersList.Instance.getPrefsPrefix() + "ForceIndex_" + selectedCarIndex.ToString (), next);

			selectedCarIndex -= 100;
		
			PlayerPrefs.SetInt (PlayersList.Instance.getPrefsPrefix() + "PlayerCoins", playerCash);
			ShopManager.Instance.playerCoinsLabel.text = ShopManager.Instance.playerCoins.ToString();

			SetSliderValues ();
		}
	}

	/// <summary>
	/// Same flow as UpgradeTopSpeed, for aim speed under the AimSpeedIndex_ key.
	/// </summary>
	public void UpgradeAimSpeed () {
		if (playerCash >= priceAimSpeed[selectedCarIndex] && currentAimSpeedUpgradeIndex < maxUpgrades) {
			int next = currentAimSpeedUpgradeIndex + 1;
			currentAimSpeedUpgradeIndex++;
			playerCash -= priceAimSpeed[selectedCarIndex];
			ShopManager.Instance.playerCoins -= priceAimSpeed[selectedCarIndex];
			selectedCarIndex += 100;

			Debug.Log (PlayersList.Instance.getPrefsPrefix() + "AimSpeedIndex_" + selectedCarIndex.ToString () + ", upgIndex: " + next);
			PlayerPrefs.SetInt (PlayersList.Instance.getPrefsPrefix() + "AimSpeedIndex_" + selectedCarIndex.ToString (), next);

			selectedCarIndex -= 100;

			PlayerPrefs.SetInt (PlayersList.Instance.getPrefsPrefix() + "PlayerCoins", playerCash);
			ShopManager.Instance.playerCoinsLabel.text = ShopManager.Instance.playerCoins.ToString();

			SetSliderValues ();
		}
	}

	/// <summary>
	/// Writes the final stat values under SpeedValue_, ForceValue_ and AimSpeedValue_ with the same
	/// index plus 100. It uses the slider formula but skips the slider's rounding and its clamp to
	/// the max values.
	/// </summary>
	public void SaveDataForSelectedVehicle() {

		int prefsCarIndex = selectedCarIndex + 100;
		float tSpeed = startingTopSpeeds [selectedCarIndex] + (topSpeedUpgFactor * currentSpeedUpgradeIndex);
		PlayerPrefs.SetFloat (PlayersList.Instance.getPrefsPrefix() + "SpeedValue_" + prefsCarIndex.ToString (), tSpeed);
		float force = startingDriveForces [selectedCarIndex] + (driveForceUpgFactor * currentForceUpgradeIndex);
		PlayerPrefs.SetFloat (PlayersList.Instance.getPrefsPrefix() + "ForceValue_" + prefsCarIndex.ToString(), force);
		
		float aimSpeed = startingAimSpeeds [selectedCarIndex] + (aimSpeedUpgFactor * currentAimSpeedUpgradeIndex);
		PlayerPrefs.SetFloat (PlayersList.Instance.getPrefsPrefix() + "AimSpeedValue_" + prefsCarIndex.ToString(), aimSpeed);


		Debug.Log ("Setting " + tSpeed + " top speed, " + force + " drive force, " + aimSpeed + " aim speed FINAL values for vehicleIndex: " + prefsCarIndex);
	}
}
