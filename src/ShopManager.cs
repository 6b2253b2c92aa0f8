/*
 * Runs the vehicle showroom shop. activePlayerIndex is a position in
 * PlayersList.activePlayerIndexes, and that entry gives the real index into PlayersList.player.
 * positiveIndex and negativeIndex move the selection in a cycle and call Spawn. Spawn syncs unlock
 * flags from PlayerPrefs, updates the ammo info, puts in a frozen, spinning display copy of the
 * prefab and then refreshes the buy and unlock UI. Coins, ammo, clip prices and ownership are
 * stored in PlayerPrefs under keys that start with PlayersList's prefix. A 0.5 second cooldown,
 * counted up in Update, limits how quickly the selection can change.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ShopManager : MonoBehaviour {

	private static ShopManager _Instance;


	/// <summary>
	/// This searches the scene on first access and keeps the result. ModeManager also reaches the
	/// shop through this property.
	/// </summary>
	public static ShopManager Instance {
		get {
			if(_Instance == null){
				_Instance = FindObjectOfType<ShopManager> ();	
			}
			return _Instance;
		}
	}
		

	[Header("Ammo?")]
	public bool buyAmmo;
	/// <summary>
	/// maxAmmo is rewritten by CheckAmmoStatus. The other values are base numbers that are scaled
	/// by the selection position.
	/// </summary>
	public AmmoSettings ammoDefaults;
	public int currentAmmo;
	public int clipPrice;
	public Text clipPriceLabel;
	public Text clipInfoLabel;


	[Header("Player Info")]
	public int activePlayerIndex;
	/// <summary>
	/// Index into PlayersList.player for the current selection. Spawn sets it from
	/// activePlayerIndexes.
	/// </summary>
	public int realPlayerIndex;

	[Header("Game Values")]
	public int playerCoins;
	private int lastPlayerIndex;		
	/// <summary>
	/// Seconds since the last change of selection. Update adds deltaTime, and the navigation
	/// methods and Spawn do nothing while it is below 0.5.
	/// </summary>
	private float coolDownTime;

	[Header("UI References")]
	public Text playerCoinsLabel;
	public GameObject selectButton;
	public GameObject buySelected;
	public Button editorButton;
	public GameObject cannotBuyLabel;
	public Text priceLabel;
	public Text infoLabel;
	public Button buyButton;
	private Color buyColor;
	private ColorBlock buyColors = new ColorBlock ();
	public Button buyAmmoButton;
	private int currentStars;
	public Text currentStarsLabel;
	public Color buyOnColor;
	public Color buyOffColor;


	private GameObject activePlayerObject;
	public Transform spawnTransform;



	void Start() {
		this.activePlayerIndex = 0;

		this.editorButton.interactable = false;

		// GetInt returns 0 when the key is missing, so the key is read before the check below
		// without changing the result.
		this.playerCoins = PlayerPrefs.GetInt (PlayersList.Instance.getPrefsPrefix () + "PlayerCoins");

		if (!PlayerPrefs.HasKey (PlayersList.Instance.getPrefsPrefix () + "PlayerCoins")) {
			// Writes the default so that later HasKey checks find the coin key.
			PlayerPrefs.SetInt (PlayersList.Instance.getPrefsPrefix () + "PlayerCoins", 0);
		}

		this.playerCoinsLabel.text = "$" + this.playerCoins.ToString();

		if (PlayerPrefs.HasKey (PlayersList.Instance.getPrefsPrefix () + "_totalGameStars")) {
			this.currentStars = PlayerPrefs.GetInt (PlayersList.Instance.getPrefsPrefix () + "_totalGameStars");
		} else {
			this.currentStars = 0; 
		}
	}

	/// <summary>
	/// Ammo and clip price are stored per position in the mode list, not per real player index. On
	/// the first visit, values grow with the position. Example: startingClips 2, maxClips 5,
	/// clipSize 10 and base clipPrice 5 at position 1 give 40 ammo, a max of 70 and a price of 5 +
	/// 2*2 = 9.
	/// </summary>
	void CheckAmmoStatus(){
		if (PlayersList.Instance.player [PlayersList.Instance.activePlayerIndexes [this.activePlayerIndex]].isUnlocked == true) {
			this.buyAmmoButton.interactable = true;
		} 

		// This local value is worked out here and then copied into the field.
		int currentAmmo;
		if (!PlayerPrefs.HasKey (PlayersList.Instance.getPrefsPrefix () + "CurrentAmmo_" + this.activePlayerIndex)) {
			currentAmmo = (ammoDefaults.startingClips + (this.activePlayerIndex + 1)) * ammoDefaults.clipSize;
			this.currentAmmo = currentAmmo;
			this.ammoDefaults.maxAmmo = (ammoDefaults.maxClips + (this.activePlayerIndex + 1)) * ammoDefaults.clipSize;
			PlayerPrefs.SetInt (PlayersList.Instance.getPrefsPrefix () + "CurrentAmmo_" + this.activePlayerIndex, currentAmmo);


			this.clipPrice = this.ammoDefaults.clipPrice + ((this.activePlayerIndex + 1) * 2);
			PlayerPrefs.SetInt (PlayersList.Instance.getPrefsPrefix () + "ClipPrice" + this.activePlayerIndex, this.clipPrice);


			this.clipPriceLabel.text = "$" + this.clipPrice.ToString();
			this.clipInfoLabel.text = "Current ammo: " + this.currentAmmo + "/" + this.ammoDefaults.maxAmmo;
		} else {
			// maxAmmo is not saved, so it is worked out again from the position on every call.
			this.ammoDefaults.maxAmmo = (ammoDefaults.maxClips + (this.activePlayerIndex + 1)) * ammoDefaults.clipSize;
			this.currentAmmo = PlayerPrefs.GetInt (PlayersList.Instance.getPrefsPrefix () + "CurrentAmmo_" + this.activePlayerIndex);

			// The price saved on the first visit is used again, so later changes to
			// ammoDefaults.clipPrice do not affect positions that already have a saved price.
			this.clipPrice = PlayerPrefs.GetInt (PlayersList.Instance.getPrefsPrefix () + "ClipPrice" + this.activePlayerIndex);

			this.clipPriceLabel.text = "$" + this.clipPrice.ToString();
			this.clipInfoLabel.text = "Current ammo: " + this.currentAmmo + "/" + this.ammoDefaults.maxAmmo;
		}

		//if we can buy ammo but we have a full clip
		if (this.currentAmmo >= this.ammoDefaults.maxAmmo) {
			if (PlayersList.Instance.player [PlayersList.Instance.activePlayerIndexes [this.activePlayerIndex]].isUnlocked == true) {
				this.buyAmmoButton.interactable = false;
			}
		}
	}

	/// <summary>
	/// Always marks the first entry in the active list as owned. Then it sets isUnlocked for every
	/// entry in the list from whether its ownership key exists.
	/// </summary>
	void CheckVehicleUnlocks(){

		//set default car to be unlocked
		PlayerPrefs.SetInt (PlayersList.Instance.getPrefsPrefix () + "OwnedCarIndex" + PlayersList.Instance.activePlayerIndexes[0], 1);
		//check all cars in active list to see if they are unlocked

		foreach (int playerIndex in PlayersList.Instance.activePlayerIndexes) {
			// Only the key's presence counts. The stored value is not read.
			if (PlayerPrefs.HasKey (PlayersList.Instance.getPrefsPrefix () + "OwnedCarIndex" + playerIndex)) {
				PlayersList.Instance.player [playerIndex].isUnlocked = true;
				// The loop overwrites this on each pass, so the last entry in the list decides it.
				// Later calls in Spawn may set it again.
				this.buyAmmoButton.interactable = true; // if it is unlocked, should be able to buy ammo

			} else {
				PlayersList.Instance.player [playerIndex].isUnlocked = false;
				this.buyAmmoButton.interactable = false; // if it is locked, should not be able to buy ammo

			}
		}
	}

	// Update is called once per frame
	void Update () {
		// Keeps counting up without a limit. The navigation methods set it back to 0.
		this.coolDownTime += Time.deltaTime;
	}

		
	/// <summary>
	/// There are four cases: unlocked, locked by race level, locked by stars, and locked by coin
	/// price. Each case sets which of selectButton and buySelected is shown, whether it can be
	/// clicked, and the labels.
	/// </summary>
	public void UpdateSelectedPlayerInfo (){
		//See if it's unlocked and update UI 
		if (PlayersList.Instance.player [PlayersList.Instance.activePlayerIndexes [this.activePlayerIndex]].isUnlocked == true) {
			
			this.selectButton.SetActive (true);
			this.selectButton.GetComponent<Button> ().interactable = true;
			this.buySelected.SetActive (false);

			this.editorButton.interactable = true;
			this.buyAmmoButton.interactable = true;

			//only set buy price as off for locked cars
			this.priceLabel.transform.parent.gameObject.SetActive (false);

			//handle star display
			if (PlayersList.Instance.player [PlayersList.Instance.activePlayerIndexes [this.activePlayerIndex]].unlockWithStars == true) {
				this.currentStarsLabel.transform.parent.gameObject.SetActive (true);
				this.currentStarsLabel.text = "Current stars: " + this.currentStars;
			} else {
				this.currentStarsLabel.transform.parent.gameObject.SetActive (false);
			}

		} else {
			this.buyButton.interactable = true;

			//handle level unlock
			if (PlayersList.Instance.player [PlayersList.Instance.activePlayerIndexes [this.activePlayerIndex]].unlockByLevel == true) {
				
				this.currentStarsLabel.transform.parent.gameObject.SetActive (false);

				//get the level
				int raceNumber = PlayersList.Instance.player [PlayersList.Instance.activePlayerIndexes [this.activePlayerIndex]].unlockLevelNumber;

				//update label 
				int raceStars = 0;
				// A missing key counts as zero stars for that race.
				if (PlayerPrefs.HasKey (PlayersList.Instance.getPrefsPrefix () + "_starsForLevel_" + raceNumber)) {
					raceStars = PlayerPrefs.GetInt (PlayersList.Instance.getPrefsPrefix () + "_starsForLevel_" + raceNumber);
				} else {
					raceStars = 0;
				}

				// Only three stars on the race unlock the vehicle. Writing the ownership key here
				// lets later CheckVehicleUnlocks passes also see it as unlocked.
				if (raceStars == 3) {
					PlayerPrefs.SetInt (PlayersList.Instance.getPrefsPrefix () + "OwnedCarIndex" + PlayersList.Instance.activePlayerIndexes [this.activePlayerIndex], 1);
					PlayersList.Instance.player [PlayersList.Instance.activePlayerIndexes [this.activePlayerIndex]].isUnlocked = true;
					this.selectButton.SetActive (true);
					this.selectButton.GetComponent<Button> ().interactable = true;
					this.buySelected.SetActive (false);
					this.priceLabel.transform.parent.gameObject.SetActive (false);

				} else {

					this.buySelected.SetActive (false);
					this.selectButton.GetComponent<Button> ().interactable = false;
					this.buyAmmoButton.interactable = false;
					this.editorButton.interactable = false;

					//only set buy price as off for locked cars
					this.priceLabel.transform.parent.gameObject.SetActive (true);
					this.priceLabel.text = "Win Race #" + raceNumber + " to unlock.";
				}
			}

			//handle star unlock
			else if (PlayersList.Instance.player [PlayersList.Instance.activePlayerIndexes [this.activePlayerIndex]].unlockWithStars == true) {

				this.currentStarsLabel.transform.parent.gameObject.SetActive (true);
				this.currentStarsLabel.text = "Current stars: " + this.currentStars;

				// Reaching the star count only makes the vehicle buyable. It still has to be
				// bought with coins.
				if (this.currentStars >= PlayersList.Instance.player [PlayersList.Instance.activePlayerIndexes [this.activePlayerIndex]].starsToUnlock) {
					this.selectButton.SetActive (false);
					this.buySelected.SetActive (true);

					this.buySelected.GetComponent<Button> ().interactable = true;
					// Example: with a price of 500 and 300 coins, the buy button is shown but
					// cannot be clicked.
					if (this.playerCoins < PlayersList.Instance.player [PlayersList.Instance.activePlayerIndexes [this.activePlayerIndex]].vehiclePrice) {
						this.buySelected.GetComponent<Button> ().interactable = false;
					}

					this.buyAmmoButton.interactable = false;
					this.editorButton.interactable = false;

					//turn off buy price
					this.priceLabel.transform.parent.gameObject.SetActive (false);

				} else {
					this.selectButton.SetActive (false);
					this.buySelected.SetActive (true);
					// buyButton is a different control from buySelected.
					this.buyButton.interactable = false;

					if (this.playerCoins < PlayersList.Instance.player [PlayersList.Instance.activePlayerIndexes [this.activePlayerIndex]].vehiclePrice) {
						this.buySelected.GetComponent<Button> ().interactable = false;
					}

					this.buyAmmoButton.interactable = false;
					this.editorButton.interactable = false;

					//only set buy price as off for locked cars
					this.priceLabel.transform.parent.gameObject.SetActive (true);
					this.priceLabel.text = "Collect " + PlayersList.Instance.player[PlayersList.Instance.activePlayerIndexes[this.activePlayerIndex]].starsToUnlock + " stars to unlock.";
				}
			
					
				
			//default, unlock using regular coin price
			} else {

				this.currentStarsLabel.transform.parent.gameObject.SetActive (false);
				this.selectButton.SetActive (false);
				this.buySelected.SetActive (true);

				this.buySelected.GetComponent<Button> ().interactable = true;
				if (this.playerCoins < PlayersList.Instance.player [PlayersList.Instance.activePlayerIndexes [this.activePlayerIndex]].vehiclePrice) {
					this.buySelected.GetComponent<Button> ().interactable = false;
				}

				this.buyAmmoButton.interactable = false;
				this.editorButton.interactable = false;

				//only set buy price as off for locked cars
				this.priceLabel.transform.parent.gameObject.SetActive (true);
				this.priceLabel.text = "Earn $" + PlayersList.Instance.player[PlayersList.Instance.activePlayerIndexes[this.activePlayerIndex]].vehiclePrice + " to unlock.";
			}
		}
	}

	/// <summary>
	/// Saves the list position and the real player index under separate keys.
	/// </summary>
	public void SelectPlayer(){
		PlayerPrefs.SetInt (PlayersList.Instance.getPrefsPrefix () + "CarIndex", this.activePlayerIndex);

		this.realPlayerIndex = PlayersList.Instance.activePlayerIndexes [this.activePlayerIndex];

		Debug.Log ("Setting realPlayerIndex: " + this.realPlayerIndex);
		PlayerPrefs.SetInt (PlayersList.Instance.getPrefsPrefix () + "RealPlayerIndex", this.realPlayerIndex); //needed for race manager to know which player was actually selected
	}

	/// <summary>
	/// There is no range check here. Spawn later indexes activePlayerIndexes with this value.
	/// </summary>
	public void SetIndexMode(int index) {
		this.activePlayerIndex = index;
	}
		
	public void CarIndexResetTo(int index){
		this.activePlayerIndex = index;
	}
		
	/// <summary>
	/// Moves forward and goes back to 0 after the last entry. Example: with 4 entries, position 3
	/// becomes 0.
	/// </summary>
	public void positiveIndex(){
		
		if (this.coolDownTime < 0.5f) {
			return;
		}

		if (this.activePlayerIndex < PlayersList.Instance.activePlayerIndexes.Length - 1) {
			this.activePlayerIndex++;
			this.realPlayerIndex++;
		} else {
			this.activePlayerIndex = 0;
			this.realPlayerIndex = 0;
		}
		// Spawn runs before the timer is reset. If the timer were reset first, Spawn's own 0.5
		// second check would return early and no vehicle would appear.
		Spawn();
		ShopManager.Instance.cannotBuyLabel.gameObject.SetActive (false);
		this.coolDownTime = 0f;

		// Spawn has already run this when buyAmmo is set, so this second call works out the same
		// values again.
		if (this.buyAmmo) {
			this.CheckAmmoStatus ();
		} 
	}

	public void negativeIndex(){
		
		if (this.coolDownTime < 0.5f) {
			return;
		}

		if(this.activePlayerIndex > 0){
			this.activePlayerIndex--;
			this.realPlayerIndex--;
		}else{
			// From position 0 it goes to the last entry. Example: with 4 entries, it becomes 3.
			this.activePlayerIndex = (this.activePlayerIndex + PlayersList.Instance.activePlayerIndexes.Length) - 1;
			this.realPlayerIndex = this.activePlayerIndex;
		}
		Spawn();
		ShopManager.Instance.cannotBuyLabel.gameObject.SetActive (false);
		this.coolDownTime = 0f;

		if (this.buyAmmo) {
			this.CheckAmmoStatus ();
		} 
	}

	/// <summary>
	/// The unlock sync runs even during the cooldown. Only the spawning and the UI refresh are
	/// skipped within 0.5 seconds of the last change.
	/// </summary>
	public void Spawn(){
		CheckVehicleUnlocks ();

		if (this.coolDownTime < 0.5f) {
			return;
		}
	
		//Destroy Previous Car
		if (this.activePlayerObject != null) {
			// The previous display copy is removed so that only one vehicle is ever on show.
			Destroy (this.activePlayerObject);
		}

		if (this.buyAmmo) {
			this.CheckAmmoStatus ();
		} 

		//Create New Car
		this.activePlayerObject = 
			Instantiate (PlayersList.Instance.player[PlayersList.Instance.activePlayerIndexes[this.activePlayerIndex]].prefab, this.spawnTransform.position, this.spawnTransform.rotation) as GameObject;


		// The real player index comes from the list here, which replaces the counting done in
		// positiveIndex and negativeIndex.
		this.realPlayerIndex = PlayersList.Instance.activePlayerIndexes [this.activePlayerIndex];

		this.UpdateSelectedPlayerInfo ();

		//Disable Scripts
		MonoBehaviour[] scripts = this.activePlayerObject.GetComponents<MonoBehaviour>();
		foreach(MonoBehaviour script in scripts)
			script.enabled = false;

		//Disable Physics
		if(this.activePlayerObject.GetComponent<Rigidbody>() != null)
			this.activePlayerObject.GetComponent<Rigidbody>().isKinematic = true;


		//Spin Car - add rotate componenet to player
		this.activePlayerObject.AddComponent<ShowroomRotate>();
	}

	/// <summary>
	/// This needs a spawned vehicle that has ShowroomRotate. Turning the rotation off also puts the
	/// vehicle back to the spawn rotation.
	/// </summary>
	public void RemoveShowroomRotation(){
		this.activePlayerObject.GetComponent<ShowroomRotate> ().enabled = false;
		this.activePlayerObject.transform.rotation = this.spawnTransform.rotation;
	}

	public void AddShowroomRotation() {
		this.activePlayerObject.GetComponent<ShowroomRotate> ().enabled = true;
	}

	public void DestroyShowroomCar() {
		if (this.activePlayerObject != null) {
			Destroy (this.activePlayerObject);
		}
	}

	/// <summary>
	/// There is no coin check in this method. UpdateSelectedPlayerInfo is what disables buySelected
	/// when playerCoins is below vehiclePrice.
	/// </summary>
	public void BuySelected () {
		//mark the car as owned and unlocked
		PlayerPrefs.SetInt (PlayersList.Instance.getPrefsPrefix () + "OwnedCarIndex" + PlayersList.Instance.activePlayerIndexes[this.activePlayerIndex], 1);
		PlayersList.Instance.player [PlayersList.Instance.activePlayerIndexes [this.activePlayerIndex]].isUnlocked = true;

		//subtract the price from players money
		this.playerCoins -= PlayersList.Instance.player [PlayersList.Instance.activePlayerIndexes [this.activePlayerIndex]].vehiclePrice;
		// The new balance is saved right away, so it is kept after the scene changes.
		PlayerPrefs.SetInt (PlayersList.Instance.getPrefsPrefix () + "PlayerCoins", this.playerCoins);

		this.playerCoinsLabel.text = "$" + this.playerCoins.ToString();
		//update info labels
		this.UpdateSelectedPlayerInfo();
	}

	/// <summary>
	/// Having exactly the clip price is enough. Example: with 9 coins and a price of 9, the
	/// purchase goes ahead and leaves 0.
	/// </summary>
	public void BuyClip() {
		//fewer coins than the clip price buy nothing
		if (this.playerCoins < this.clipPrice) {
			return;
		}

		//increment the ammo
		this.currentAmmo += this.ammoDefaults.clipSize;

		//increment the UI label
		this.clipInfoLabel.text = "Current ammo: " + this.currentAmmo + "/" + this.ammoDefaults.maxAmmo;

		//save the player prefs for the ammo bought
		PlayerPrefs.SetInt (PlayersList.Instance.getPrefsPrefix () + "CurrentAmmo_" + this.activePlayerIndex, this.currentAmmo);

		this.playerCoins -= this.clipPrice;
		PlayerPrefs.SetInt (PlayersList.Instance.getPrefsPrefix () + "PlayerCoins", this.playerCoins);
		this.playerCoinsLabel.text = "$" + this.playerCoins.ToString();

		// Example: clipSize 10, 60 ammo and a max of 70 make 70 here, so the button is disabled.
		if (this.currentAmmo >= this.ammoDefaults.maxAmmo) {
			this.buyAmmoButton.interactable = false;
		}
	}



}

[System.Serializable]
public class ShopSettings {
	public bool isUnlocked;
	public int vehiclePrice;
}

[System.Serializable]
public class AmmoSettings {
	public int defaultAmmo;
	public int currentAmmo;
	public int maxAmmo;
	public int clipPrice;
	public int clipSize;
	public int startingClips;
	public int maxClips;
}
