/*
 * Loads the main menu the way the program does and drives it by clicks, covering menu switching
 * and options, mode choice, the showroom and shop, ammo, upgrades, tuning parts and colours, and
 * voxel modules. LoadMenu and Click are shared with the level and reward tests through a static
 * import. Each test starts from EngineHost.Reset. It seeds PlayerPrefs before loading so the menu
 * reads them at start, then checks labels, sprites, active objects and the saved keys after each
 * step. Reloading the menu within one test shows which choices persist through prefs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Main menu jobs 1-6: the scene is loaded as the program loads it and driven by clicks.
public class MainMenuTests
{
	/// <summary>
	/// Every save key below is this prefix plus a name. A few keys, such as LensFlares and
	/// ControllerType, are written without it.
	/// </summary>
	const string P = Vehicles.PrefsPrefix;

	public MainMenuTests ()
	{
		// Clears scenes, objects and prefs, so each test sees only what it seeds itself.
		EngineHost.Reset ();
	}

	// The main menu loaded as the program loads it (build index 0), with what is saved so far.
	internal static void LoadMenu ()
	{
		// The build list is registered first so that build index 0 exists. The menu builder and
		// the gameplay scenes are then registered, so scene loads that menu buttons start can
		// succeed.
		EngineHost.RegisterScenes (SceneList.BuildList ());
		EngineHost.RegisterScene (SceneList.MainMenu, MainMenuScene.Build);
		GameplayScenes.Register ();
		EngineHost.LoadScene (0);
		// One simulated second lets every menu script's Start run and any start-up delays finish
		// before a test clicks.
		EngineHost.RunSeconds (1f);
	}

	// Clicks the shown buttons of these names in turn, each past the shop's browse cooldown.
	internal static void Click (params string[] names)
	{
		foreach (string name in names) {
			// Looks the button up again on each step, because earlier clicks can switch panels and
			// change which buttons are shown.
			Button button = MainMenuScene.FindButton (name);
			Assert.True (button != null, name + " is not shown");
			Assert.True (EngineHost.Click (button), name + " can't be clicked");
			// 0.6 s after each click lets the shop's browse cooldown pass, so the next Next or
			// Previous is not ignored.
			EngineHost.RunSeconds (0.6f);
		}
	}

	static bool Clickable (string name)
	{
		Button button = MainMenuScene.FindButton (name);
		// Shown and clickable means found, interactable and with the Button component enabled,
		// which matches how the shop and upgrade rows disable buttons.
		return button != null && button.interactable && button.enabled;
	}

	static T Find<T> (string name) where T : Component
	{
		return GameObject.Find (name).GetComponent<T> ();
	}

	static GameObject Shown ()
	{
		// Exactly one ShowroomRotate must exist, so a vehicle that was browsed away from must
		// already be gone.
		ShowroomRotate[] shown = Object.FindObjectsOfType<ShowroomRotate> ();
		Assert.Single (shown);
		return shown[0].gameObject;
	}

	// ---- 1. Menus and options

	[Fact]
	public void MenusSwitchAndOptionsAreSavedAndRestored ()
	{
		// Sound and music off and graphics level 1 are saved before loading, so the start state
		// comes only from prefs.
		PlayerPrefs.SetInt (P + "PlayerVolume", 0);
		PlayerPrefs.SetInt (P + "MusicVolume", 0);
		PlayerPrefs.SetInt (P + "GraphicsLevel", 1);
		LoadMenu ();
		MainMenuManager menu = MainMenuManager.I;
		GameObject main = menu.currentActiveMenu;
		// Muted sound sets the listener volume to 0. Music off disables the music source. The on
		// or off state is shown by green or gray button colours, and level 1 lights High.
		Assert.Equal (0f, AudioListener.volume);
		Assert.False (menu.musicSource.enabled);
		Assert.Equal (Color.gray, menu.soundButton.colors.normalColor);
		Assert.Equal (Color.gray, menu.musicButton.colors.normalColor);
		Assert.Equal (Color.green, menu.hiButton.colors.normalColor);
		Assert.Equal (Color.gray, menu.lowButton.colors.normalColor);

		// Opening Options makes it the current menu and hides the main menu.
		Click ("Options");
		Assert.Same (menu.optionsMenu, menu.currentActiveMenu);
		Assert.True (menu.optionsMenu.activeSelf);
		Assert.False (main.activeSelf);
		// Each option toggles, saves at once and recolours its button. A second Sound click mutes
		// again and saves 0.
		Click ("Sound");
		Click ("Music");
		Click ("Low");
		Assert.Equal (1f, AudioListener.volume);
		Assert.Equal (1, PlayerPrefs.GetInt (P + "PlayerVolume"));
		Assert.Equal (Color.green, menu.soundButton.colors.normalColor);
		Assert.True (menu.musicSource.enabled);
		Assert.Equal (1, PlayerPrefs.GetInt (P + "MusicVolume"));
		Assert.Equal (Color.green, menu.musicButton.colors.normalColor);
		Assert.Equal (0, PlayerPrefs.GetInt (P + "GraphicsLevel"));
		Assert.Equal (Color.gray, menu.hiButton.colors.normalColor);
		Assert.Equal (Color.green, menu.lowButton.colors.normalColor);
		Click ("Sound");
		Assert.Equal (0f, AudioListener.volume);
		Assert.Equal (0, PlayerPrefs.GetInt (P + "PlayerVolume"));

		// Back restores the main menu recorded before Options.
		Click ("Back");
		Assert.Same (main, menu.currentActiveMenu);
		Assert.False (menu.optionsMenu.activeSelf);
		Click ("More Games");
		Assert.Equal (new[] { "https://example.com/more-games" }, EngineHost.OpenedUrls);

		// Escape opens the exit menu on the next frame, and Yes there quits.
		EngineHost.PressKey (KeyCode.Escape);
		EngineHost.Frame ();
		Assert.Same (menu.exitMenu, menu.currentActiveMenu);
		Assert.True (menu.exitMenu.activeSelf);
		Assert.False (main.activeSelf);
		Click ("Yes");
		Assert.True (EngineHost.QuitCalled);
	}

	[Fact]
	public void OptionIndicatorsFollowQualityPrefsAndVersion ()
	{
		// The version label gets a "v" prefix. Quality level 3 lights High and leaves Medium off.
		EngineHost.Version = "2.5";
		EngineHost.QualityLevel = 3;
		LoadMenu ();
		Assert.Equal ("v2.5", Find<Text> ("Version").text);
		Click ("Options");
		Button high = Find<Button> ("Quality High"), low = Find<Button> ("Quality Low");
		Image medium = Find<Image> ("Quality Medium");
		Assert.Equal (Color.green, high.colors.normalColor);
		Assert.Equal (Color.gray, low.colors.normalColor);
		Assert.Equal ("Medium Off", medium.sprite.name);
		// The indicators follow the quality level each frame: 1 lights Low and only 2 turns the
		// Medium sprite on.
		EngineHost.QualityLevel = 1;
		EngineHost.Frame ();
		Assert.Equal (Color.gray, high.colors.normalColor);
		Assert.Equal (Color.green, low.colors.normalColor);
		Assert.Equal ("Medium Off", medium.sprite.name);
		EngineHost.QualityLevel = 2;
		EngineHost.Frame ();
		Assert.Equal ("Medium On", medium.sprite.name);

		Image flares = Find<Image> ("Lens Flares");
		Assert.Equal ("Lens Flares Off", flares.sprite.name);
		// Lens Flares toggles between 1 and 0 in the unprefixed LensFlares key and swaps the
		// sprite with it.
		Click ("Lens Flares");
		Assert.Equal (1, PlayerPrefs.GetInt ("LensFlares"));
		Assert.Equal ("Lens Flares On", flares.sprite.name);
		Click ("Lens Flares");
		Assert.Equal (0, PlayerPrefs.GetInt ("LensFlares"));
		Assert.Equal ("Lens Flares Off", flares.sprite.name);

		Image keypad = Find<Image> ("Keypad"), tilt = Find<Image> ("Accelerometer");
		Assert.Equal ("Keypad On", keypad.sprite.name);
		Assert.Equal ("Accelerometer Off", tilt.sprite.name);
		// Keypad and accelerometer are exclusive: Accelerometer saves ControllerType 1 and Keypad
		// saves 0, and each turns the other's sprite off.
		Click ("Accelerometer");
		Assert.Equal (1, PlayerPrefs.GetInt ("ControllerType"));
		Assert.Equal ("Keypad Off", keypad.sprite.name);
		Assert.Equal ("Accelerometer On", tilt.sprite.name);
		Click ("Keypad");
		Assert.Equal (0, PlayerPrefs.GetInt ("ControllerType"));
		Assert.Equal ("Keypad On", keypad.sprite.name);

		// The Clear Data button hides itself at Start (a developer's button); its Clear empties the prefs.
		GameObject clear = MainMenuManager.I.optionsMenu.transform.Find ("Clear Data").gameObject;
		Assert.False (clear.activeSelf);
		Assert.True (PlayerPrefs.HasKey (P + "PlayerVolume"));
		// Clear removes prefixed and unprefixed keys alike, as the check on OwnedModeIndex0 shows.
		clear.GetComponent<ClearData> ().Clear ();
		Assert.False (PlayerPrefs.HasKey (P + "PlayerVolume"));
		Assert.False (PlayerPrefs.HasKey ("OwnedModeIndex0"));
	}

	// ---- 2. Mode choice

	[Fact]
	public void ModeChoiceSetsShowroomVehiclesControlsAndUnlocks ()
	{
		LoadMenu ();
		MainMenuManager menu = MainMenuManager.I;
		ModeManager modes = ModeManager.Instance;
		// The control groups of modes 2 and 4 stay inactive until those modes are chosen.
		Assert.False (modes.modeSettings[2].uiControls[0].activeSelf);
		Assert.False (modes.modeSettings[4].uiControls[0].activeSelf);
		Click ("Play");
		Assert.True (Clickable ("Cars") && Clickable ("Helis"));
		// Tanks is not yet owned, so it shows a price label and has no clickable button, while
		// Cars shows no price.
		Assert.Null (MainMenuScene.FindButton ("Tanks"));
		Assert.True (GameObject.Find ("Tanks").transform.Find ("Price Label").gameObject.activeSelf);
		Assert.False (GameObject.Find ("Cars").transform.Find ("Price Label").gameObject.activeSelf);

		Click ("Helis");
		// Choosing Helis moves the menu camera to the mode's showroom position and limits the
		// vehicle list to index 4. It hides the editor and ammo controls, saves game type 1 and
		// shows the chopper.
		Assert.Equal (modes.modeSettings[1].showroomCamPos.position, menu.mainMenuCamera.transform.position);
		Assert.Equal (new[] { 4 }, PlayersList.Instance.activePlayerIndexes);
		Assert.False (menu.voxelEditorButton.activeSelf);
		Assert.False (menu.weaponAmmoControl.activeSelf);
		Assert.False (ShopManager.Instance.buyAmmo);
		Assert.Equal (1, PlayerPrefs.GetInt (P + "SelectedGameType"));
		Assert.EndsWith ("Voxel Chopper(Clone)", Shown ().name);

		Click ("Back");
		// Purchase(3) saves the mode as owned under the unprefixed OwnedModeIndex3 and hides its
		// price label at once.
		Object.FindObjectOfType<LevelHandler> ().Purchase (3);
		Assert.Equal (1, PlayerPrefs.GetInt ("OwnedModeIndex3"));
		Assert.False (GameObject.Find ("Tanks").transform.Find ("Price Label").gameObject.activeSelf);
		Click ("Tanks");
		// Tanks list vehicles 5 and 6 and turn on the editor button, the ammo control and clip
		// info, and ammo buying.
		Assert.Equal (new[] { 5, 6 }, PlayersList.Instance.activePlayerIndexes);
		Assert.True (menu.voxelEditorButton.activeSelf);
		Assert.True (menu.weaponAmmoControl.activeSelf);
		Assert.True (ShopManager.Instance.clipInfoLabel.transform.parent.gameObject.activeSelf);
		Assert.True (ShopManager.Instance.buyAmmo);
		Assert.Equal (3, PlayerPrefs.GetInt (P + "SelectedGameType"));
	}

	[Fact]
	public void ModeVehicleListKeepsTheModesEntriesInListOrder ()
	{
		LoadMenu ();
		PlayersList list = PlayersList.Instance;
		PlayerSettings[] all = list.player;
		// Heli, Car, Tank, Car, Tank
		list.player = new[] { all[4], all[0], all[5], all[1], all[6] };
		ModeManager.Instance.SetActiveModeIndex (0);
		// Mode 0 matches the cars at positions 1 and 3 and mode 3 the tanks at positions 2 and 4,
		// each in list order. Mode 2 has no vehicle here, so its list is empty.
		Assert.Equal (new[] { 1, 3 }, list.activePlayerIndexes);
		ModeManager.Instance.SetActiveModeIndex (3);
		Assert.Equal (new[] { 2, 4 }, list.activePlayerIndexes);
		ModeManager.Instance.SetActiveModeIndex (2);
		Assert.Empty (list.activePlayerIndexes);
	}

	// ---- 3. Showroom and shop

	[Fact]
	public void ShopBrowsesBuysSelectsAndShowsBumpers ()
	{
		PlayerPrefs.SetInt (P + "PlayerCoins", 2000);
		LoadMenu ();
		ShopManager shop = ShopManager.Instance;
		Assert.Equal ("$2000", shop.playerCoinsLabel.text);
		Click ("Play");
		Click ("Cars");
		GameObject car = Shown ();
		Assert.Equal ("Blocky Coupe(Clone)", car.name);
		// The showroom car is placed at the spawn point as a kinematic body with every script
		// except ShowroomRotate disabled, and it turns between frames.
		Assert.Equal (shop.spawnTransform.position, car.transform.position);
		Assert.True (car.GetComponent<Rigidbody> ().isKinematic);
		Assert.All (car.GetComponents<MonoBehaviour> ().Where (s => !(s is ShowroomRotate)), s => Assert.False (s.enabled));
		Quaternion turn = car.transform.rotation;
		EngineHost.Frame ();
		Assert.NotEqual (turn, car.transform.rotation);

		// Previous from the first car wraps to the last one, Brick Racer.
		Click ("Previous");
		Assert.Equal ("Brick Racer(Clone)", Shown ().name);
		Click ("Next");
		Assert.Equal ("Blocky Coupe(Clone)", Shown ().name);
		// The second Next comes without waiting and falls inside the browse cooldown, so one step
		// is taken. Voxel Muscle is car index 1, as the OwnedCarIndex1 saved by Buy shows.
		Assert.True (EngineHost.Click (MainMenuScene.FindButton ("Next")));
		Assert.True (EngineHost.Click (MainMenuScene.FindButton ("Next")));
		EngineHost.Frame ();
		Assert.Equal ("Voxel Muscle(Clone)", Shown ().name);
		// The browsed-away car has been destroyed, and a destroyed object compares false.
		Assert.False (car);

		// Buying costs 1500, so 2000 coins drop to 500, and the car is saved as owned. Select then
		// saves it as both CarIndex and RealPlayerIndex.
		Click ("Buy");
		Assert.Equal ("$500", shop.playerCoinsLabel.text);
		Assert.Equal (500, PlayerPrefs.GetInt (P + "PlayerCoins"));
		Assert.Equal (1, PlayerPrefs.GetInt (P + "OwnedCarIndex1"));
		Click ("Select");
		Assert.Equal (1, PlayerPrefs.GetInt (P + "CarIndex"));
		Assert.Equal (1, PlayerPrefs.GetInt (P + "RealPlayerIndex"));

		Click ("Back");
		Click ("Bumpers");
		Text price = AddonsManager.Instance.bumperPriceLabel;
		Assert.Equal ("$150", price.text);
		// Bumper prices cycle by index: $150 to start, $450 one step back and $300 one step
		// forward. Only the shown bumper's model exists.
		Click ("Previous Bumper");
		Assert.Equal ("$450", price.text);
		Click ("Next Bumper");
		Click ("Next Bumper");
		Assert.Equal ("$300", price.text);
		Assert.Single (Object.FindObjectsOfType<GameObject> (), o => o.name == "Bumper 2(Clone)");
		Assert.DoesNotContain (Object.FindObjectsOfType<GameObject> (), o => o.name.StartsWith ("Bumper 1") || o.name.StartsWith ("Bumper 3"));
	}

	[Fact]
	public void ShopInfoFollowsTheUnlockRules ()
	{
		PlayerPrefs.SetInt (P + "PlayerCoins", 2000);
		LoadMenu ();
		ShopManager shop = ShopManager.Instance;
		Button select = shop.selectButton.GetComponent<Button> ();
		Click ("Play");
		Click ("Cars");
		// The starting car is owned, so Select works and the price panel is hidden.
		Assert.True (Clickable ("Select"));
		Assert.False (shop.priceLabel.transform.parent.gameObject.activeSelf);
		Click ("Next");
		// The locks are checked in browsing order: a coin price that 2000 coins cover, then a star
		// count, then a won race. Only the first can be bought, and Select is refused on the
		// locked cars.
		Assert.Equal ("Earn $1500 to unlock.", shop.priceLabel.text);
		Assert.True (Clickable ("Buy"));
		Assert.False (EngineHost.Click (select));
		Click ("Next");
		Assert.Equal ("Collect 6 stars to unlock.", shop.priceLabel.text);
		Assert.Equal ("Current stars: 0", shop.currentStarsLabel.text);
		Assert.False (Clickable ("Buy"));
		Click ("Next");
		Assert.Equal ("Win Race #3 to unlock.", shop.priceLabel.text);
		Assert.Null (MainMenuScene.FindButton ("Buy"));
		Assert.False (EngineHost.Click (select));
		// Back to the car the coins cover: its Buy button is on again.
		Click ("Previous");
		Click ("Previous");
		Assert.True (Clickable ("Buy"));

		// Stars collected and race 3 won with three stars, but too few coins for either price.
		PlayerPrefs.SetInt (P + "PlayerCoins", 1000);
		PlayerPrefs.SetInt (P + "_totalGameStars", 6);
		PlayerPrefs.SetInt (P + "_starsForLevel_3", 3);
		LoadMenu ();
		shop = ShopManager.Instance;
		Click ("Play");
		Click ("Cars");
		Click ("Next");
		Assert.False (Clickable ("Buy"));
		Click ("Next");
		Assert.NotNull (MainMenuScene.FindButton ("Buy"));
		Assert.False (Clickable ("Buy"));
		Assert.False (shop.priceLabel.transform.parent.gameObject.activeSelf);
		// The race-locked car becomes owned just by meeting its condition, which is saved as
		// OwnedCarIndex3, so Select works.
		Click ("Next");
		Assert.True (Clickable ("Select"));
		Assert.Equal (1, PlayerPrefs.GetInt (P + "OwnedCarIndex3"));
	}

	[Fact]
	public void AmmoClipsCostTheirPriceUpToTheMaximum ()
	{
		PlayerPrefs.SetInt (P + "PlayerCoins", 100);
		LoadMenu ();
		ShopManager shop = ShopManager.Instance;
		Click ("Play");
		Object.FindObjectOfType<LevelHandler> ().Purchase (3);
		Click ("Tanks");
		// A tank starts with 30 of 60 rounds. Each $22 clip adds 10, so 100 coins become 78 after
		// one clip.
		Assert.Equal ("Current ammo: 30/60", shop.clipInfoLabel.text);
		Assert.Equal ("$22", shop.clipPriceLabel.text);
		Click ("Buy Ammo");
		Assert.Equal ("Current ammo: 40/60", shop.clipInfoLabel.text);
		Assert.Equal ("$78", shop.playerCoinsLabel.text);
		Assert.Equal (78, PlayerPrefs.GetInt (P + "PlayerCoins"));
		Assert.Equal (40, PlayerPrefs.GetInt (P + "CurrentAmmo_0"));
		Click ("Buy Ammo");
		// Two more clips fill the ammo to 60 and cost 44 more, leaving 34. At the maximum the
		// button stops being clickable.
		Click ("Buy Ammo");
		Assert.Equal ("Current ammo: 60/60", shop.clipInfoLabel.text);
		Assert.False (Clickable ("Buy Ammo"));
		Assert.Equal (34, PlayerPrefs.GetInt (P + "PlayerCoins"));

		// Fewer coins than the clip price buy nothing.
		PlayerPrefs.SetInt (P + "PlayerCoins", 10);
		PlayerPrefs.SetInt (P + "CurrentAmmo_0", 30);
		LoadMenu ();
		Click ("Play", "Tanks", "Buy Ammo");
		Assert.Equal ("Current ammo: 30/60", ShopManager.Instance.clipInfoLabel.text);
		Assert.Equal (10, PlayerPrefs.GetInt (P + "PlayerCoins"));
	}

	// ---- 4. Upgrades

	[Fact]
	public void UpgradesSpendCoinsAndSaveLevelsAndValues ()
	{
		PlayerPrefs.SetInt (P + "PlayerCoins", 250);
		PlayerPrefs.SetInt (P + "UpgradeIndex_1_0", 2);
		LoadMenu ();
		UpgradeHandler upgrades = Object.FindObjectOfType<UpgradeHandler> ();
		Click ("Play");
		Click ("Cars");
		Click ("Upgrades");
		// Blocky Coupe: starting value 10 + 5i, step 2 + i, price 100 (i + 1).
		Assert.Equal (new[] { 0, 2, 0, 0 }, upgrades.currentUpgradeIndex);
		Assert.Equal ("Fuel", upgrades.textLabels[1].text);
		Assert.Equal ("$200", upgrades.priceLabels[1].text);
		Assert.Equal (21f, upgrades.sliders[1].value);
		Assert.True (Clickable ("Upgrade1") && Clickable ("Upgrade2"));
		Assert.False (Clickable ("Upgrade3"));

		// Row 0 goes from 10 to 10 + 2 = 12 for $100, leaving 150. That is enough for row 0 again
		// but not for row 1's $200.
		Click ("Upgrade1");
		Assert.Equal (1, PlayerPrefs.GetInt (P + "UpgradeIndex_0_0"));
		Assert.Equal (150, PlayerPrefs.GetInt (P + "PlayerCoins"));
		Assert.Equal (150, ShopManager.Instance.playerCoins);
		Assert.Equal (12f, upgrades.sliders[0].value);
		Assert.True (Clickable ("Upgrade1"));
		Assert.False (Clickable ("Upgrade2"));

		Click ("Back");
		// Back saves each row's current value and the TotalUpgrades count.
		Assert.Equal (12f, PlayerPrefs.GetFloat (P + "UpgradeValue_0_0"));
		Assert.Equal (21f, PlayerPrefs.GetFloat (P + "UpgradeValue_1_0"));
		Assert.Equal (4, PlayerPrefs.GetInt (P + "TotalUpgrades"));

		// Tank panel: speed 15 + 2 per level for $100, aim 40 + 10 per level for $80.
		Click ("Tank Upgrades");
		TankUpgradeHandler tank = Object.FindObjectOfType<TankUpgradeHandler> ();
		Assert.Equal ("$100", tank.speedPriceLabel.text);
		// One speed level gives 15 + 2 = 17 for $100, leaving 50 coins. That is below the other
		// prices, so no tank button stays clickable.
		Click ("Speed");
		Assert.Equal (1, PlayerPrefs.GetInt (P + "SpeedIndex_100"));
		Assert.Equal (50, PlayerPrefs.GetInt (P + "PlayerCoins"));
		Assert.Equal (50, ShopManager.Instance.playerCoins);
		Assert.Equal ("50", ShopManager.Instance.playerCoinsLabel.text);
		Assert.Equal (17f, tank.speedSlider.value);
		Assert.False (Clickable ("Speed") || Clickable ("Force") || Clickable ("Aim"));
		Click ("Back");
		Assert.Equal (17f, PlayerPrefs.GetFloat (P + "SpeedValue_100"));
		// Back saves all three tank values, and force and aim keep their start values.
		Assert.Equal (2500f, PlayerPrefs.GetFloat (P + "ForceValue_100"));
		Assert.Equal (40f, PlayerPrefs.GetFloat (P + "AimSpeedValue_100"));
	}

	[Fact]
	public void UpgradesStopAtTheCapAndWhenCoinsFallShort ()
	{
		PlayerPrefs.SetInt (P + "PlayerCoins", 300);
		PlayerPrefs.SetInt (P + "UpgradeIndex_0_0", 5);
		PlayerPrefs.SetInt (P + "SpeedIndex_100", 5);
		LoadMenu ();
		UpgradeHandler upgrades = Object.FindObjectOfType<UpgradeHandler> ();
		Click ("Play");
		Click ("Cars");
		Click ("Upgrades");
		// At the cap of 5 the row's button is off, its text shows and its price image is hidden.
		Button capped = MainMenuScene.FindButton ("Upgrade1");
		Assert.False (capped.interactable);
		Assert.True (capped.transform.Find ("Text").GetComponent<Text> ().enabled);
		Assert.False (capped.transform.Find ("Image").GetComponent<Image> ().enabled);
		// Capped row 0 and row 3, whose price of 100 × 4 = 400 exceeds 300 coins, both refuse
		// without spending.
		upgrades.UpgradeSomething (0);
		upgrades.UpgradeSomething (3);
		Assert.Equal (new[] { 5, 0, 0, 0 }, upgrades.currentUpgradeIndex);
		Assert.Equal (300, ShopManager.Instance.playerCoins);
		// A price equal to the coins is paid.
		upgrades.UpgradeSomething (2);
		Assert.Equal (1, upgrades.currentUpgradeIndex[2]);
		Assert.Equal (0, PlayerPrefs.GetInt (P + "PlayerCoins"));
		Click ("Back");

		// A vehicle with fewer upgrades than rows: its rows are still refreshed.
		PlayersList.Instance.player[0].upgradeName = new[] { "Top Speed", "Fuel", "Armor" };
		PlayerPrefs.SetInt (P + "UpgradeIndex_1_0", 5);
		Click ("Upgrades");
		Assert.False (MainMenuScene.FindButton ("Upgrade2").transform.Find ("Image").GetComponent<Image> ().enabled);
		Click ("Back");

		Click ("Tank Upgrades");
		TankUpgradeHandler tank = Object.FindObjectOfType<TankUpgradeHandler> ();
		Assert.True (tank.speedBuyImage.transform.Find ("Text").GetComponent<Text> ().enabled);
		// Speed saved at the cap of 5 does not rise. With 0 coins the force upgrade is refused, so
		// ForceIndex_100 is never written.
		tank.UpgradeTopSpeed ();
		tank.UpgradeDriveForce ();
		Assert.Equal (5, tank.currentSpeedUpgradeIndex);
		Assert.Equal (0, tank.currentForceUpgradeIndex);
		Assert.False (PlayerPrefs.HasKey (P + "ForceIndex_100"));
	}

	// ---- 5. Tuning

	[Fact]
	public void TuningSelectsBrowsesBuysAndRestoresParts ()
	{
		PlayerPrefs.SetInt (P + "PlayerCoins", 1000);
		// Saved colours are "r,g,b" strings, so "1,0,0" is red, applied to the rims' variants at
		// load.
		PlayerPrefs.SetString (P + "_carIndex_0_current_color_Rims", "1,0,0");
		LoadMenu ();
		Transform car = GameObject.Find ("Tuning Car").transform;
		// The tuning car starts with two parts. The first rim variant is active, the second is
		// painted with the saved red, and no spoiler is shown.
		Assert.Equal (2, car.GetComponent<TuningController> ().tp.Count);
		Assert.True (car.Find ("Rims/Rims 1").gameObject.activeSelf);
		Assert.Equal (Color.red, car.Find ("Rims/Rims 2").GetComponent<MeshRenderer> ().material.color);
		Assert.False (car.Find ("Spoiler/Spoiler 1").gameObject.activeSelf);

		TuningHandler tuning = TuningHandler.I;
		Click ("Play");
		Click ("Cars");
		Click ("Tuning");
		// Selecting Spoiler targets that part and shows its $250 price. The current variant is not
		// for sale, so Buy Part is hidden.
		Click ("Spoiler");
		Assert.Equal ("Spoiler", tuning.selectedPart.name);
		Assert.Equal ("Spoiler", tuning.currentTargetPart.name);
		Assert.Equal ("$250", tuning.priceLabel.text);
		Assert.Null (MainMenuScene.FindButton ("Buy Part"));
		// Next, Next, then Previous lands on Spoiler 1, and one more Next on Spoiler 2. Variant
		// index i is named "Spoiler i+1", and 1000 coins light the buy sprite.
		Click ("Next Part");
		Click ("Next Part");
		Click ("Previous Part");
		Assert.True (car.Find ("Spoiler/Spoiler 1").gameObject.activeSelf);
		Click ("Next Part");
		Assert.True (car.Find ("Spoiler/Spoiler 2").gameObject.activeSelf);
		Assert.False (car.Find ("Spoiler/Spoiler 1").gameObject.activeSelf);
		Assert.Equal (tuning.buyOn, tuning.buyButton.GetComponent<Image> ().sprite);

		// Buying saves index 1, which is Spoiler 2. The two-second run lets the buy finish before
		// the part is reopened.
		Click ("Buy Part");
		Assert.Equal (1, PlayerPrefs.GetInt (P + "_carIndex_0_part_Spoiler"));
		EngineHost.RunSeconds (2f);
		Click ("Spoiler");
		Click ("Next Part");
		Assert.True (car.Find ("Spoiler/Spoiler 3").gameObject.activeSelf);
		// Cancel drops the browsed Spoiler 3 and restores the bought Spoiler 2.
		Click ("Cancel");
		Assert.True (car.Find ("Spoiler/Spoiler 2").gameObject.activeSelf);
		Assert.False (car.Find ("Spoiler/Spoiler 3").gameObject.activeSelf);

		// After a reload the saved spoiler index brings back Spoiler 2 only.
		LoadMenu ();
		car = GameObject.Find ("Tuning Car").transform;
		Assert.True (car.Find ("Spoiler/Spoiler 2").gameObject.activeSelf);
		Assert.False (car.Find ("Spoiler/Spoiler 1").gameObject.activeSelf);
	}

	// A variant with no renderer is passed over; the next still takes the saved colour.
	[Fact]
	public void TuningColourPassesOverAVariantWithNoRenderer ()
	{
		PlayerPrefs.SetString (P + "_carIndex_0_current_color_Hood", "1,0,0");
		// The menu is loaded without running time, so the hood part added below starts on the next
		// frame with the saved colour already in prefs.
		EngineHost.RegisterScenes (SceneList.BuildList ());
		EngineHost.RegisterScene (SceneList.MainMenu, MainMenuScene.Build);
		EngineHost.LoadScene (0);
		Transform car = GameObject.Find ("Tuning Car").transform;
		GameObject hood = new GameObject ("Hood");
		hood.transform.SetParent (car);
		new GameObject ("Hood 1").transform.SetParent (hood.transform);
		MeshRenderer paint = new GameObject ("Hood 2").AddComponent<MeshRenderer> ();
		paint.transform.SetParent (hood.transform);
		// Hood 2 shares the rims' material, so reading its material afterwards shows whether the
		// saved colour reached it.
		paint.sharedMaterial = car.Find ("Rims/Rims 1").GetComponent<MeshRenderer> ().sharedMaterial;
		hood.AddComponent<TuningPart> ();
		EngineHost.Frame ();
		Assert.Equal (Color.red, paint.material.color);
	}

	[Fact]
	public void TuningBuyFollowsTheCoinsAndTheShownCar ()
	{
		PlayerPrefs.SetInt (P + "PlayerCoins", 200);
		LoadMenu ();
		Click ("Play");
		Click ("Cars");
		Click ("Tuning");
		Click ("Spoiler");
		Click ("Next Part");
		Assert.NotNull (MainMenuScene.FindButton ("Buy Part"));
		// With 200 coins the $250 part keeps its Buy Part button, but the button is not clickable
		// and shows the off sprite.
		Assert.False (Clickable ("Buy Part"));
		Assert.Equal (TuningHandler.I.buyOff, TuningHandler.I.buyButton.GetComponent<Image> ().sprite);

		PlayerPrefs.SetInt (P + "PlayerCoins", 1000);
		LoadMenu ();
		Click ("Play");
		Click ("Cars");
		Click ("Next");
		Click ("Tuning");
		Click ("Spoiler");
		Click ("Next Part");
		Click ("Buy Part");
		// After Next the showroom shows car 1, so buying the first spoiler variant saves 0 under
		// car 1 and leaves car 0's key unset.
		Assert.Equal (0, PlayerPrefs.GetInt (P + "_carIndex_1_part_Spoiler", -1));
		Assert.False (PlayerPrefs.HasKey (P + "_carIndex_0_part_Spoiler"));
	}

	// ---- 6. Voxel modules

	[Fact]
	public void ModulesActivateCycleSaveAndDeactivate ()
	{
		// The saved armour index 2 is shown as "Armor Module 3", since module names count from 1.
		PlayerPrefs.SetInt (P + "_ArmorModule", 2);
		LoadMenu ();
		VoxelModuleManager modules = Object.FindObjectOfType<VoxelModuleManager> ();
		Assert.False (modules.moduleCamera.activeSelf);
		Click ("Play");
		Click ("Cars");
		Click ("Modules");
		Click ("Armor");
		// Choosing a module type swaps the buttons for the cycling controls and turns on the
		// module camera aimed at that slot, in place of the showroom module camera.
		Assert.True (modules.moduleControls.activeSelf);
		Assert.False (modules.moduleButtons.activeSelf);
		Assert.Equal ("Armor", modules.moduleTitle.text);
		Assert.Equal ("Armor Module 3", modules.moduleNumLabel.text);
		Assert.True (modules.moduleCamera.activeSelf);
		Assert.False (modules.showroomModuleCamera.activeSelf);
		Assert.Equal ("Armor Cam Target", modules.moduleCamera.GetComponent<SmootherFollow> ().target.name);

		Transform slot = GameObject.Find ("Armor Slot").transform;
		// Next from the third module wraps to the first and saves 0, and Previous wraps back to 2.
		// Each step saves at once and updates the vehicle's armour index.
		Click ("Next Module");
		Assert.Equal ("Armor Module 1", modules.moduleNumLabel.text);
		Assert.Equal (0, PlayerPrefs.GetInt (P + "_ArmorModule"));
		Click ("Previous Module");
		Assert.Equal ("Armor Module 3", modules.moduleNumLabel.text);
		Assert.Equal (2, PlayerPrefs.GetInt (P + "_ArmorModule"));
		Assert.Equal (2, modules.voxelVehicleMods.armorModIndex);
		// The slot holds only the chosen module, placed at the slot's own position.
		Assert.Equal (1, slot.childCount);
		Assert.Equal ("Armor Module 3", slot.GetChild (0).name);
		Assert.Equal (slot.position, slot.GetChild (0).position);

		// Done restores the module buttons and the showroom module camera.
		Click ("Done");
		Assert.False (modules.moduleControls.activeSelf);
		Assert.True (modules.moduleButtons.activeSelf);
		Assert.False (modules.moduleCamera.activeSelf);
		Assert.True (modules.showroomModuleCamera.activeSelf);
	}
}
