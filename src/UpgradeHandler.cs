/*
 * Drives the shop's upgrade panel for the selected vehicle, using vehicle data from PlayersList
 * and coins from ShopManager. PullData loads the bought level of each upgrade slot, then refreshes
 * labels, sliders, buy buttons, prices and a random hint. UpgradeSomething spends coins to raise
 * one slot by a level and saves that level at once. SaveDataForSelectedVehicle stores each
 * slider's value as that upgrade's effective value. sliders, priceLabels, textLabels and buyImages
 * are indexed in step with currentUpgradeIndex, so each needs at least as many entries as the
 * vehicle has upgrade names.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeHandler : MonoBehaviour {
	
	[Header ("UI References")]
	public Slider[] sliders;
	public Text[] priceLabels;
	public Text[] textLabels;
	public Image[] buyImages;
	Color upgColor;
	/// <summary>
	/// Copied from the buy button in Start; SetIcons edits its normal or disabled color before
	/// assigning it to each buy button.
	/// </summary>
	ColorBlock upgColors;

	public Button upgButton;
	public Color upgOnColor;
	public Color upgOffColor;
	public Text hintLabel;

	[Header ("Max Values")]
	public int maxUpgrades = 0;

	[Header ("Debug")]
	public int selectedCarIndex = 0;
	public int playerCash = 0;
	/// <summary>
	/// Bought level per upgrade slot, sized in PullData.
	/// </summary>
	public int[] currentUpgradeIndex;
	public float[] currentUpgradeValue;

	[Header ("Hints")]
	public string[] hints;
	
	// Use this for initialization
	void Start () {
		upgColors = upgButton.colors;
	}
	
	public void PullData () {
		//change when selecting car
		selectedCarIndex = GetSelectedCarIndex();
		playerCash = ShopManager.Instance.playerCoins;
		// The length follows the vehicle's upgradeName count. A missing key reads as level 0.
		currentUpgradeIndex = new int[PlayersList.Instance.player[PlayersList.Instance.activePlayerIndexes[selectedCarIndex]].upgradeName.Length];
		int i = 0;
		foreach (int item in currentUpgradeIndex) {
            // For example, slot 2 of player 5 uses prefix + "UpgradeIndex_2_5".
            currentUpgradeIndex[i] = PlayerPrefs.GetInt(PlayersList.Instance.getPrefsPrefix() + "UpgradeIndex_" + i.ToString() + "_" + PlayersList.Instance.activePlayerIndexes[selectedCarIndex].ToString());
			i++;
		}
		SetTexts ();
		SetSliderValues ();
		SetNextUpgradePrices ();
		SetHint ();
	}

	/// <summary>
	/// Clears only the in-memory levels; the saved keys stay, and PullData reloads them.
	/// </summary>
	public void BackToShowRoom () {
		int i = 0;
		foreach (int item in currentUpgradeIndex) {
			currentUpgradeIndex[i] = 0;
			i++;
		}
	}

	void SetTexts () {
		int i = 0;
		foreach (int item in currentUpgradeIndex) {
			// Names come from the PlayersList entry at ShopManager.realPlayerIndex.
			textLabels[i].text = PlayersList.Instance.player[ShopManager.Instance.realPlayerIndex].upgradeName[i];
			i++;
		}
	}

	public void SetSliderValues () {
		int i = 0;
		foreach (Slider item in sliders) {
			// Sliders past the vehicle's upgrades are left as they are.
			if (i == currentUpgradeIndex.Length) {
				break;
			}
			item.wholeNumbers = false;
			//set max values
			float maxValue = PlayersList.Instance.player[ShopManager.Instance.realPlayerIndex].startingValue[i] + PlayersList.Instance.player[ShopManager.Instance.realPlayerIndex].upgradeValue[i] * maxUpgrades * 2f;
            item.maxValue = maxValue;
            //set current values
            float currentValue = PlayersList.Instance.player[PlayersList.Instance.activePlayerIndexes[selectedCarIndex]].startingValue[i] + PlayersList.Instance.player[PlayersList.Instance.activePlayerIndexes[selectedCarIndex]].upgradeValue[i] * currentUpgradeIndex[i];
			item.value = currentValue;
			i++;
		}
		// Buttons are refreshed after the sliders so that they reflect current coins.
		SetIcons ();
	}

	public void SetIcons () {
		int i = 0;
		foreach (int item in currentUpgradeIndex) {
			// Three cases. The button is buyable when the slot is below the cap and coins cover
			// the price. At the cap it shows its Text child instead of its Image. Otherwise it is
			// disabled and uses upgOffColor.
			if (item < maxUpgrades && ShopManager.Instance.playerCoins >= PlayersList.Instance.player[PlayersList.Instance.activePlayerIndexes[selectedCarIndex]].upgradePrice[i]) {
				//set button on, image on
				buyImages[i].GetComponent<Button>().interactable = true;
				upgColors.normalColor = upgOnColor;
				buyImages[i].GetComponent<Button>().colors = upgColors;
				// Each buy button needs children named "Image" and "Text".
				buyImages[i].transform.FindChild("Image").GetComponent<Image>().enabled = true;
				buyImages[i].transform.FindChild("Text").GetComponent<Text>().enabled = false;
			} else if (item >= maxUpgrades) {
				//set button off, image off, text on
				buyImages[i].GetComponent<Button>().interactable = false;
				buyImages[i].transform.FindChild("Image").GetComponent<Image>().enabled = false;
				buyImages[i].transform.FindChild("Text").GetComponent<Text>().enabled = true;
			} else if (ShopManager.Instance.playerCoins <= PlayersList.Instance.player[PlayersList.Instance.activePlayerIndexes[selectedCarIndex]].upgradePrice[i]) {
				//set button off, image on, use disabled color
				buyImages[i].GetComponent<Button>().interactable = false;
				buyImages[i].transform.FindChild("Image").GetComponent<Image>().enabled = true;
				buyImages[i].transform.FindChild("Text").GetComponent<Text>().enabled = false;
				upgColors.disabledColor = upgOffColor;
				buyImages[i].GetComponent<Button>().colors = upgColors;
			}
			i++;
		}
	}

	public void SetNextUpgradePrices () {
		int i = 0;
		foreach (int item in currentUpgradeIndex) {
			// The price is fixed per slot and doesn't change with level.
			priceLabels[i].text = "$" + PlayersList.Instance.player[PlayersList.Instance.activePlayerIndexes[selectedCarIndex]].upgradePrice[i];
			i++;
			
		}
	}

	public void SetHint () {
		// The upper bound of Random.Range is exclusive, so every hint can be picked; hints needs
		// at least one entry.
		int rnd = Random.Range (0, hints.Length);
		hintLabel.text = "Hint: " + hints [rnd];
	}

	public int GetSelectedCarIndex () {
		return ShopManager.Instance.activePlayerIndex ;
	}

	public void UpgradeSomething (int indexToUpgrade) {
		// Does nothing when coins fall short or the slot is already at the cap.
		if (ShopManager.Instance.playerCoins >= PlayersList.Instance.player[ShopManager.Instance.realPlayerIndex].upgradePrice[indexToUpgrade] && currentUpgradeIndex[indexToUpgrade] < maxUpgrades) {
			//start upgrade process
			currentUpgradeIndex[indexToUpgrade] = currentUpgradeIndex[indexToUpgrade] + 1;
            PlayerPrefs.SetInt(PlayersList.Instance.getPrefsPrefix() + "UpgradeIndex_" + indexToUpgrade.ToString() + "_" + PlayersList.Instance.activePlayerIndexes[selectedCarIndex].ToString(), currentUpgradeIndex[indexToUpgrade] );
			//subtract upgrade's cost
			playerCash -= PlayersList.Instance.player[PlayersList.Instance.activePlayerIndexes[selectedCarIndex]].upgradePrice[indexToUpgrade];
			ShopManager.Instance.playerCoins -= PlayersList.Instance.player[PlayersList.Instance.activePlayerIndexes[selectedCarIndex]].upgradePrice[indexToUpgrade];

			// The saved coin count is playerCash, the copy taken in PullData minus what has been
			// bought since.
			PlayerPrefs.SetInt (PlayersList.Instance.getPrefsPrefix () + "PlayerCoins", playerCash);

			// Change UI money text
			ShopManager.Instance.playerCoinsLabel.text = ShopManager.Instance.playerCoins.ToString();

			// Rebuilds the sliders, and through them the buy buttons, for the new level and coin
			// count.
			SetSliderValues();
		}
	}

	public void SaveDataForSelectedVehicle () {
		int i = 0;
		foreach (int item in currentUpgradeIndex) {
			// The slider value is startingValue + upgradeValue * level, as SetSliderValues set it.
			float setValue = sliders[i].value;

			PlayerPrefs.SetFloat(PlayersList.Instance.getPrefsPrefix() + "UpgradeValue_" + i.ToString() + "_" + PlayersList.Instance.activePlayerIndexes[selectedCarIndex].ToString(), setValue );

			Debug.Log("Setting value " + setValue + " for pref key: UpgradeIndex_" + i.ToString() +  "_"  + PlayersList.Instance.activePlayerIndexes[selectedCarIndex].ToString()  );
			i++;
		}
		// Ends as the number of slots written.
		PlayerPrefs.SetInt(PlayersList.Instance.getPrefsPrefix () + "TotalUpgrades", i);
	}

}
