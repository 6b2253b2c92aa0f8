/*
 * The main menu scene (build index 0), built as its scene file holds it: the managers with their
 * wired fields, the showroom world (spawn points, camera positions, the tuning and module vehicles)
 * and the menu canvas, whose buttons call the game's methods as their On Click lists do. Missing
 * art (sprites, clips, materials) is a blank placeholder. Managers are created before the objects
 * whose Awake or OnEnable reads them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static GameplayScenes;

/// <summary>
/// Builds the menu scene entirely in code. Build creates every manager, view and button and wires
/// their fields and click actions. FindButton lets a caller press a button by name. The remaining
/// static methods are helpers that Build calls for repeated pieces.
/// </summary>
public static class MainMenuScene {

	// ModeManager's modes in ModeSettings.Type order, so that a mode's index is its type (GameManager
	// and the voxel editor read the saved mode index as a type).
	static readonly string[] modeNames = { "Cars", "Helis", "Airplanes", "Tanks", "Bikes", "Weapons", "Characters", "Hovers", "Highway" };
	/// <summary>
	/// Each name here becomes a button in the Modules Menu that passes the string to
	/// ActivateModule. ModuleSlot and ModulePrefabs are called below with the same names written
	/// out, so renaming a type here means renaming it there too, or the button, slot tags and
	/// prefab names fall out of step.
	/// </summary>
	static readonly string[] moduleTypes = { "Ammo", "Armor", "Engine", "Special", "Weapon" };
	// Rows of the upgrade panel: the vehicles' upgrade count.
	const int upgradeSlots = 4;

	/// <summary>
	/// The order of steps matters: managers first, then cameras, showroom objects and canvas views,
	/// then each view's buttons. Manager fields are filled only once the objects they point to
	/// exist. MainMenuManager's own fields come last because they reference views and buttons from
	/// every section.
	/// </summary>
	public static void Build () {
		// Managers
		PlayersList players = Vehicles.CreatePlayersList ();

		AnalyticsManager analytics = Manager<AnalyticsManager> ("Analytics Manager");
		// The analytics component sits on the same object as its manager, and the manager's field
		// points at it.
		analytics.googleAnalytics = analytics.gameObject.AddComponent<GoogleAnalyticsV4> ();

		AdManager ads = GameplayScenes.Ads ();

		GPGSActions gpgs = Manager<GPGSActions> ("GPGS Actions");
		// The Leaderboards button on the main view calls ShowLeaderboards on this same component.
		gpgs.lead_ID = "leaderboard_best_score";

		// Unity UI delivers clicks through an EventSystem, so one is created alongside the
		// managers before any button exists.
		Manager<EventSystem> ("EventSystem");

		MainMenuManager menu = Manager<MainMenuManager> ("Main Menu Manager");
		ModeManager modes = Manager<ModeManager> ("Mode Manager");
		LevelHandler levelHandler = Manager<LevelHandler> ("Level Handler");
		ShopManager shop = Manager<ShopManager> ("Shop Manager");
		AddonsManager addons = Manager<AddonsManager> ("Addons Manager");
		UpgradeHandler upgrades = Manager<UpgradeHandler> ("Upgrade Handler");
		TankUpgradeHandler tankUpgrades = Manager<TankUpgradeHandler> ("Tank Upgrade Handler");
		TuningHandler tuning = Manager<TuningHandler> ("Tuning Handler");
		VoxelModuleManager moduleManager = Manager<VoxelModuleManager> ("Voxel Module Manager");
		MenuLevelManager levelManager = Manager<MenuLevelManager> ("Menu Level Manager");
		// MenuLevels shares the Menu Level Manager's object; both get fields in the Crash Menu
		// section.
		MenuLevels menuLevels = levelManager.gameObject.AddComponent<MenuLevels> ();
		CrashSettingsManager crashSettings = Manager<CrashSettingsManager> ("Crash Settings Manager");
		AchievementManager achievements = Manager<AchievementManager> ("Achievement Manager");
		RewardsHandler rewards = Manager<RewardsHandler> ("Rewards Handler");
		RewardedVideoHandler rewardedVideo = Manager<RewardedVideoHandler> ("Rewarded Video Handler");
		MPLevelManager mpLevels = Manager<MPLevelManager> ("MP Level Manager");
		EditorMenuHelper editorHelper = Manager<EditorMenuHelper> ("Editor Menu Helper");
		ThirdPersonManager thirdPerson = Manager<ThirdPersonManager> ("Third Person Manager");
		// Only the presence of the Mission Manager is needed here, so no reference to it is kept.
		Manager<MissionManager> ("Mission Manager");

		// Cameras and music
		GameObject cameraRig = Obj ("Menu Camera Rig", null);
		GameObject mainCamera = Obj ("Main Camera", cameraRig.transform);
		// The MainCamera tag is what Camera.main looks up. This camera is also handed to the
		// module manager and the main menu manager near the end.
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera> ();
		// The rotation makes the camera look from (0, 3, -10) toward the world origin, which is
		// where the showroom spawn point is placed below.
		Place (mainCamera.transform, new Vector3 (0f, 3f, -10f), Vector3.zero);
		AudioSource music = Obj ("Music", null).AddComponent<AudioSource> ();
		music.clip = Clip ("Menu Music", 120f);
		// The music loops. It is handed to menu.musicSource so that the Options Music button can
		// toggle it.
		music.loop = true;

		// Showroom world
		Transform showroom = Obj ("Showroom", null).transform;
		Transform spawnPoint = At ("Spawn Point", showroom, Vector3.zero);
		// Place is given the camera's own position and the spawn point. Its view direction is
		// therefore (0, -2, 6), down and forward onto the shown vehicle.
		Transform showroomCam = At ("Showroom Cam Position", showroom, new Vector3 (0f, 2f, -6f));
		Place (showroomCam, showroomCam.position, spawnPoint.position);
		Transform upgradeCam = At ("Upgrade Cam Position", showroom, new Vector3 (3f, 1.5f, -4f));
		// The upgrade camera sits to the right at (3, 1.5, -4) and also turns to face the spawn
		// point.
		Place (upgradeCam, upgradeCam.position, spawnPoint.position);
		// This point is 2.2 units in front of the spawn point. It is passed to the addons manager
		// as the place where bumpers appear.
		Transform bumperSpawnPoint = At ("Bumper Spawn Point", showroom, new Vector3 (0f, 0.5f, 2.2f));

		// The helicopter on display in the menu, whose hull the main menu shows.
		GameObject menuHeli = Obj ("Menu Heli", showroom);
		// The heli is tagged Player like a driven vehicle. It is placed at (-6, 0, 4), beside the
		// spawn point rather than on it.
		menuHeli.tag = "Player";
		menuHeli.transform.position = new Vector3 (-6f, 0f, 4f);
		PlayerHealth heliHealth = menuHeli.AddComponent<PlayerHealth> ();
		// The hull values are 100 health against 25 damage per hit, a ratio of four.
		heliHealth.currentHealth = 100f;
		heliHealth.damagePerHit = 25f;

		// The tuning showroom: a dummy car whose parts are swapped, its camera targets and camera.
		GameObject tuningCar = Obj ("Tuning Car", null);
		// At x = 30 the tuning car stands well away from the showroom at the origin. Its targets
		// and camera below are all placed relative to this position.
		tuningCar.transform.position = new Vector3 (30f, 0f, 0f);
		tuningCar.AddComponent<TuningController> ();
		// Every variant renderer of both parts gets this one material as sharedMaterial. A change
		// to it therefore shows on all of them at once.
		Material paint = new Material (Shader.Find ("3DAutosports/Car Paint"));
		paint.name = "Car Paint";
		// The Spoiler costs 250 per change and has three variants, "Spoiler 1" to "Spoiler 3",
		// with the first not enabled. Rims below cost 150 and start with their first variant
		// enabled.
		TuningPartObject (tuningCar.transform, "Spoiler", 250, false, 3, paint);
		TuningPartObject (tuningCar.transform, "Rims", 150, true, 3, paint);
		Transform tuningTargets = At ("Tuning Targets", null, tuningCar.transform.position);
		// Targets are offsets from the car. The Spoiler preset ends up at (30, 1.2, -2), behind
		// the car, viewed from distance 4.
		CamPreset (tuningTargets, "Spoiler", new Vector3 (0f, 1.2f, -2f), 4f, 0f);
		// The Rims preset sits at (31, 0.4, 1.3) beside a wheel. It uses distance 3 and a 90
		// degree yaw, so it frames the car's side.
		CamPreset (tuningTargets, "Rims", new Vector3 (1f, 0.4f, 1.3f), 3f, 90f);
		// The starting target is 0.8 above the car's base at (30, 0.8, 0). The flying target below
		// begins at the same point.
		Transform startingTarget = At ("Tuning Start Target", null, tuningCar.transform.position + new Vector3 (0f, 0.8f, 0f));
		Transform flyingTarget = At ("Tuning Flying Target", null, startingTarget.position);
		GameObject tuningCamera = Obj ("Tuning Camera", null);
		tuningCamera.AddComponent<Camera> ();
		// The camera starts 7 back and 2 up from the car and looks at its base. The orbit distance
		// of 7 below matches that start roughly.
		Place (tuningCamera.transform, tuningCar.transform.position + new Vector3 (0f, 2f, -7f), tuningCar.transform.position);
		SmootherFollow tuningFollow = tuningCamera.AddComponent<SmootherFollow> ();
		// The follow starts on the car's centre target. The tuning handler receives the follow,
		// the orbit and both targets further down.
		tuningFollow.target = startingTarget;
		OrbitCamera tuningOrbit = tuningCamera.AddComponent<OrbitCamera> ();
		tuningOrbit.distance = 7f;

		// The module showroom: a vehicle with a slot and a camera target per module type.
		GameObject moduleVehicle = Obj ("Module Vehicle", null);
		// The module vehicle mirrors the tuning car on the other side, at x = -30.
		moduleVehicle.transform.position = new Vector3 (-30f, 0f, 0f);
		VoxelVehicleModules vehicleModules = moduleVehicle.AddComponent<VoxelVehicleModules> ();
		// ModuleSlot doubles each offset for the camera target. Ammo, for example, gets its slot
		// at (-30, 1, -1) and its camera target at (-30, 2, -2).
		vehicleModules.ammoModule = ModuleSlot (moduleVehicle.transform, "Ammo", new Vector3 (0f, 1f, -1f));
		vehicleModules.armorModule = ModuleSlot (moduleVehicle.transform, "Armor", new Vector3 (1f, 0.5f, 0f));
		vehicleModules.engineModule = ModuleSlot (moduleVehicle.transform, "Engine", new Vector3 (0f, 0.8f, 1.5f));
		vehicleModules.specialModule = ModuleSlot (moduleVehicle.transform, "Special", new Vector3 (-1f, 0.5f, 0f));
		vehicleModules.weaponModule = ModuleSlot (moduleVehicle.transform, "Weapon", new Vector3 (0f, 1.5f, 0f));
		GameObject moduleCamera = Obj ("Module Camera", null);
		moduleCamera.AddComponent<Camera> ();
		// This follow gets no target here. The module manager receives the camera in the Modules
		// Menu section.
		moduleCamera.AddComponent<SmootherFollow> ();

		// Canvas and menu views
		GameObject canvas = Obj ("Canvas", null);
		Transform ui = canvas.transform;
		Transform topBar = Obj ("Top Bar", ui).transform;
		// The coins label lives in the top bar, outside every view, so it stays visible while
		// views switch. The shop writes the player's coins into it.
		Text coinsLabel = Txt ("Coins", topBar, "$0");

		// Only the main view starts active, matching menu.currentActiveMenu at the end. Every
		// other view is shown through MainMenuManager.EnableMenu.
		GameObject mainView = View ("Main Menu", ui, true);
		GameObject modesView = View ("Modes Menu", ui, false);
		GameObject shopView = View ("Shop Menu", ui, false);
		GameObject gameView = View ("Game Menu", ui, false);
		GameObject crashView = View ("Crash Menu", ui, false);
		GameObject raceView = View ("Race Menu", ui, false);
		GameObject parkingView = View ("Parking Menu", ui, false);
		GameObject onlineView = View ("Online Menu", ui, false);
		GameObject upgradesView = View ("Upgrades Menu", ui, false);
		GameObject tankUpgradesView = View ("Tank Upgrades Menu", ui, false);
		GameObject tuningView = View ("Tuning Menu", ui, false);
		GameObject modulesView = View ("Modules Menu", ui, false);
		GameObject bumpersView = View ("Bumpers Menu", ui, false);
		GameObject achievementsView = View ("Achievements Menu", ui, false);
		GameObject exitView = View ("Exit Menu", ui, false);
		GameObject optionsView = View ("Options Menu", ui, false);

		// Main Menu
		GameObject getCashMenu = Obj ("Get Cash Menu", ui, false);
		Btn ("Play", mainView.transform, Open (menu, modesView));
		Btn ("Options", mainView.transform, Open (menu, optionsView));
		Btn ("Achievements", mainView.transform, Open (menu, achievementsView));
		Btn ("Online", mainView.transform, Open (menu, onlineView));
		Btn ("Leaderboards", mainView.transform, gpgs.ShowLeaderboards);
		// The press is reported to analytics first, then the menu opens the page.
		Btn ("More Games", mainView.transform, analytics.OnMoreGamesPressed, () => menu.OpenURL ("https://example.com/more-games"));
		// The main view is recorded as the last active menu before the Get Cash menu opens. Close
		// and the OK pages then return to it.
		Button freeCash = Btn ("Free Cash", mainView.transform, () => rewardedVideo.SetLastActiveMenu (mainView), () => getCashMenu.SetActive (true));
		Txt ("Vehicle Info", mainView.transform, "").gameObject.AddComponent<MenuHeliInfo> ();
		// StarBar gets one sprite per star count, from none to three.
		StarBar hullStars = Img ("Hull Stars", mainView.transform, null).gameObject.AddComponent<StarBar> ();
		hullStars.nostars = Art ("No Stars");
		hullStars.onestar = Art ("One Star");
		hullStars.twostars = Art ("Two Stars");
		hullStars.threestars = Art ("Three Stars");
		Txt ("Version", mainView.transform, "").gameObject.AddComponent<VersionText> ();

		// Exit Menu (Escape on the main menu)
		Btn ("Yes", exitView.transform, menu.QuitApp);
		Btn ("No", exitView.transform, Open (menu, mainView));

		// Options Menu
		Button soundButton = Btn ("Sound", optionsView.transform, menu.ToggleSound);
		Button musicButton = Btn ("Music", optionsView.transform, menu.ToggleMusic);
		// High passes 1 and Low passes 0 to SetGraphicsLevel.
		Button hiButton = Btn ("High", optionsView.transform, () => menu.SetGraphicsLevel (1));
		Button lowButton = Btn ("Low", optionsView.transform, () => menu.SetGraphicsLevel (0));
		// Called with no actions, the button only carries the GraphicsHigh component, which gets
		// the on and off colours.
		GraphicsHigh qualityHigh = Btn ("Quality High", optionsView.transform).gameObject.AddComponent<GraphicsHigh> ();
		qualityHigh.onColor = Color.green;
		qualityHigh.offColor = Color.gray;
		GraphicsLow qualityLow = Btn ("Quality Low", optionsView.transform).gameObject.AddComponent<GraphicsLow> ();
		qualityLow.onColor = Color.green;
		qualityLow.offColor = Color.gray;
		// Medium is an Image, not a button. Its sprite starts as the Off art, and the On art is
		// kept in GraphicsMedium.
		Img ("Quality Medium", optionsView.transform, Art ("Medium Off")).gameObject.AddComponent<GraphicsMedium> ().onSprite = Art ("Medium On");
		Button lensFlares = Btn ("Lens Flares", optionsView.transform);
		// The sprite starts as the Off art, and Check runs on each click of the button.
		lensFlares.GetComponent<Image> ().sprite = Art ("Lens Flares Off");
		GraphicsLensFlares flares = lensFlares.gameObject.AddComponent<GraphicsLensFlares> ();
		flares.onSprite = Art ("Lens Flares On");
		lensFlares.onClick.AddListener (flares.Check);
		ControllerChoice (optionsView.transform, "Keypad", ControllerType.controllerType.keypad);
		ControllerChoice (optionsView.transform, "Accelerometer", ControllerType.controllerType.accelerometer);
		Button clearData = Btn ("Clear Data", optionsView.transform);
		// ClearData is added to the button's own object, and its Clear method is the only click
		// action.
		clearData.onClick.AddListener (clearData.gameObject.AddComponent<ClearData> ().Clear);
		Btn ("Back", optionsView.transform, Open (menu, mainView));

		// Modes Menu: one button per mode; LevelHandler locks a mode by its collider and shows its price.
		// Choosing one also shows, in the Game Menu, the rounds that its vehicles can play.
		Dictionary<GameObject, ModeSettings.Type[]> playedBy = new Dictionary<GameObject, ModeSettings.Type[]> ();
		// The mode settings and mode objects arrays are both indexed by mode type, the same way
		// modeNames is ordered.
		ModeSettings[] modeSettings = new ModeSettings[modeNames.Length];
		GameObject[] modeObjects = new GameObject[modeNames.Length];
		for (int i = 0; i < modeNames.Length; i++) {
			// The copy gives each lambda its own value. A C# for loop shares one variable, so
			// capturing i directly would leave every button seeing 9 once the loop ends.
			int index = i;
			Button modeButton = Btn (modeNames[i], modesView.transform,
				() => modes.SetActiveModeIndex (index), () => ShowRounds (playedBy, (ModeSettings.Type)index), Open (menu, shopView), shop.Spawn);
			// The collider is what LevelHandler turns off to lock a mode. FindButton skips a
			// button whose collider is off.
			modeButton.gameObject.AddComponent<BoxCollider> ();
			Txt ("Price Label", modeButton.transform, modeNames[i] + ": unlock in the store");
			modeObjects[i] = modeButton.gameObject;

			ModeSettings mode = new ModeSettings ();
			mode.modeName = modeNames[i];
			mode.type = (ModeSettings.Type)i;
			// A mode is enabled only when at least one PlayersList entry has its type. With no
			// hover vehicles in the list, for example, Hovers starts disabled.
			mode.isEnabled = HasVehicles (players, i);
			// Only the Car and Tank modes use the editor, and only Tank and Weapon can buy ammo.
			mode.useEditor = mode.type == ModeSettings.Type.Car || mode.type == ModeSettings.Type.Tank;
			mode.buyAmmo = mode.type == ModeSettings.Type.Tank || mode.type == ModeSettings.Type.Weapon;
			mode.uiControls = new GameObject[] { modeButton.gameObject };
			// All modes share the same showroom and upgrade camera positions.
			mode.showroomCamPos = showroomCam;
			mode.upgradeCamPos = upgradeCam;
			modeSettings[i] = mode;
		}
		Btn ("Back", modesView.transform, Open (menu, mainView));
		modes.modeSettings = modeSettings;
		levelHandler.modes = modeObjects;

		// Shop Menu: the showroom
		Transform shopUi = shopView.transform;
		// Previous and Next step the shop's vehicle index down and up.
		Btn ("Previous", shopUi, shop.negativeIndex);
		Btn ("Next", shopUi, shop.positiveIndex);
		Button buy = Btn ("Buy", shopUi, shop.BuySelected);
		Button select = Btn ("Select", shopUi, shop.SelectPlayer, Open (menu, gameView));
		Button editor = Btn ("Editor", shopUi, editorHelper.LoadVoxelEditor);
		// Entering Upgrades opens the view, pulls the vehicle's data, moves the camera and stops
		// the showroom rotation. The upgrades Back button undoes these steps in reverse: it saves,
		// returns, reopens the shop, moves the camera back and restores the rotation.
		Btn ("Upgrades", shopUi, Open (menu, upgradesView), upgrades.PullData, menu.MoveCamToUpgrades, shop.RemoveShowroomRotation);
		Btn ("Tank Upgrades", shopUi, Open (menu, tankUpgradesView), tankUpgrades.PullData);
		Btn ("Tuning", shopUi, Open (menu, tuningView), () => tuning.setCarGameObject (tuningCar));
		Btn ("Modules", shopUi, Open (menu, modulesView));
		Button bumpers = Btn ("Bumpers", shopUi, Open (menu, bumpersView), addons.SpawnBumper);
		// The addons manager lists this label as a disabled button and the Bumpers button as an
		// enabled one.
		Text bumpersLocked = Txt ("Bumpers Locked", shopUi, "Bumpers: coming soon");
		Btn ("Get Cash", shopUi).gameObject.AddComponent<CashStartButton> ();
		// Going back destroys the shown car and resets the camera, so the next mode spawns a fresh
		// one.
		Btn ("Back", shopUi, Open (menu, modesView), shop.DestroyShowroomCar, menu.ResetCamPosition);
		Text priceLabel = Txt ("Price", Obj ("Price Panel", shopUi).transform, "");
		Text starsLabel = Txt ("Current Stars", Obj ("Stars Panel", shopUi).transform, "");
		Text infoLabel = Txt ("Info", shopUi, "");
		Text cannotBuy = Txt ("Cannot Buy", shopUi, "Not enough coins");
		// The Not enough coins label starts hidden. The shop holds it as cannotBuyLabel.
		cannotBuy.gameObject.SetActive (false);
		Text clipInfo = Txt ("Ammo", Obj ("Ammo Info", shopUi).transform, "");
		// The ammo control group is also given to menu.weaponAmmoControl.
		GameObject ammoControl = Obj ("Ammo Control", shopUi);
		Button buyAmmo = Btn ("Buy Ammo", ammoControl.transform, shop.BuyClip);
		Text clipPrice = Txt ("Clip Price", ammoControl.transform, "");

		shop.ammoDefaults = new AmmoSettings ();
		// Every new ammo setting begins with clips of 10 rounds, 2 starting clips, a maximum of 5
		// clips and a price of 20 per clip.
		shop.ammoDefaults.clipSize = 10;
		shop.ammoDefaults.startingClips = 2;
		shop.ammoDefaults.maxClips = 5;
		shop.ammoDefaults.clipPrice = 20;
		shop.clipPriceLabel = clipPrice;
		shop.clipInfoLabel = clipInfo;
		shop.playerCoinsLabel = coinsLabel;
		// The Buy button is handed over twice: as a GameObject in buySelected and as a Button in
		// buyButton.
		shop.selectButton = select.gameObject;
		shop.buySelected = buy.gameObject;
		shop.buyButton = buy;
		shop.editorButton = editor;
		shop.cannotBuyLabel = cannotBuy.gameObject;
		shop.priceLabel = priceLabel;
		shop.infoLabel = infoLabel;
		shop.buyAmmoButton = buyAmmo;
		shop.currentStarsLabel = starsLabel;
		shop.buyOnColor = Color.green;
		shop.buyOffColor = Color.gray;
		shop.spawnTransform = spawnPoint;

		// Game Menu: what to play with the selected vehicle. Beside a round, the mode types whose
		// vehicles can play it (the others play with every mode): the voxel rounds need a voxel vehicle,
		// Endless, Survival and the crash levels a DamageManager, Hunt the tank's turret, Zombies a gun.
		Transform gameUi = gameView.transform;
		// Type lists shared by several rounds. A round whose list lacks the chosen mode's type is
		// hidden by ShowRounds.
		ModeSettings.Type[] voxelVehicle = { ModeSettings.Type.Car, ModeSettings.Type.Heli, ModeSettings.Type.Tank, ModeSettings.Type.Hover, ModeSettings.Type.Highway };
		ModeSettings.Type[] damageManager = { ModeSettings.Type.Car, ModeSettings.Type.Tank };
		// The key is the button's object, so ShowRounds hides or shows the whole button.
		playedBy[Btn ("Arena", gameUi, mpLevels.StartArenaForSelectedLevelIndex).gameObject] = voxelVehicle;
		// Endless, Survival and Hunt all pass the same SceneList.ArenaEndless scene and differ
		// only in the method they call.
		playedBy[Btn ("Endless", gameUi, () => mpLevels.StartArenaEndlessForSelectedLevelIndex (SceneList.ArenaEndless)).gameObject] = damageManager;
		playedBy[Btn ("Survival", gameUi, () => mpLevels.StartArenaSurvival (SceneList.ArenaEndless)).gameObject] = damageManager;
		playedBy[Btn ("Hunt", gameUi, () => mpLevels.StartArenaSpecial (SceneList.ArenaEndless)).gameObject] = new[] { ModeSettings.Type.Tank };
		// Free Ride, Crash and Race have no entry in playedBy, so ShowRounds never hides them.
		Btn ("Free Ride", gameUi, mpLevels.StartFreeForSelectedLevelIndex);
		Btn ("Crash", gameUi, Open (menu, crashView));
		Btn ("Race", gameUi, Open (menu, raceView));
		playedBy[Btn ("Parking", gameUi, Open (menu, parkingView)).gameObject] = voxelVehicle;
		// The level number is set to 1 before the scene name is set.
		playedBy[Btn ("Highway", gameUi, () => menu.SetLevelNumber (1), () => menu.SetSceneName (SceneList.Highway)).gameObject] = voxelVehicle;
		// Zombies is shown only for the Weapon and Tank modes.
		playedBy[Btn ("Zombies", gameUi, () => menu.SetLevelNumber (1), () => menu.SetSceneName (SceneList.Zombies)).gameObject] = new[] { ModeSettings.Type.Weapon, ModeSettings.Type.Tank };
		Btn ("Back", gameUi, Open (menu, shopView));

		// Crash Menu: the crash levels (one scene each) and the crash settings
		Transform crashLevels = Obj ("Crash Levels", crashView.transform).transform;
		// The crash level group is hidden for modes other than Car and Tank, while the Crash
		// button itself stays visible.
		playedBy[crashLevels.gameObject] = damageManager;
		GameObject[] crashLevelObjects = new GameObject[SceneList.CrashLevels];
		// Levels are numbered from 1 but stored from index 0. Level 1 goes in slot 0.
		for (int n = 1; n <= SceneList.CrashLevels; n++) {
			crashLevelObjects[n - 1] = CrashLevel (crashLevels, n, menu, levelManager, menuLevels);
		}
		levelManager.menuLevels = crashLevelObjects;
		// There is one stars entry per crash level, so this array's length always matches
		// menuLevels.
		levelManager.currentStarsForThisLevel = new int[crashLevelObjects.Length];
		levelManager.defaultState = Art ("No Stars");
		levelManager.oneState = Art ("One Star");
		levelManager.twoState = Art ("Two Stars");
		levelManager.threeState = Art ("Three Stars");
		menuLevels.levelsParent = crashLevels;
		// LevelHandler and the menu level manager share the same crash level objects.
		levelHandler.levels = crashLevelObjects;
		Btn ("Crash Arena", crashView.transform, mpLevels.StartCrashForSelectedLevelIndex);

		Transform settingsUi = Obj ("Crash Settings", crashView.transform).transform;
		crashSettings.difficultyLabel = Txt ("Difficulty", settingsUi, "");
		Btn ("Difficulty Down", settingsUi, () => crashSettings.SetDifficulty (false));
		Btn ("Difficulty Up", settingsUi, () => crashSettings.SetDifficulty (true));
		crashSettings.oppCountLabelCar = Txt ("Opponents", settingsUi, "");
		Btn ("Opponents Down", settingsUi, () => crashSettings.SetOpponentCountCar (false));
		Btn ("Opponents Up", settingsUi, () => crashSettings.SetOpponentCountCar (true));
		crashSettings.spawnDelayLabelCar = Txt ("Spawn Delay", settingsUi, "");
		Btn ("Delay Down", settingsUi, () => crashSettings.SetDelayValueCar (false));
		Btn ("Delay Up", settingsUi, () => crashSettings.SetDelayValueCar (true));
		crashSettings.bounceOffButton = Btn ("Bounce Off", settingsUi, crashSettings.ToggleBounceMode).gameObject;
		// Both bounce buttons call the same toggle. Only Bounce Off is shown at first.
		crashSettings.bounceOnButton = Btn ("Bounce On", settingsUi, crashSettings.ToggleBounceMode).gameObject;
		crashSettings.bounceOnButton.SetActive (false);
		// The difficulty names and levels are parallel arrays: Easy goes with 0, Normal with 1,
		// Hard with 2.
		crashSettings.difficultyName = new string[] { "Easy", "Normal", "Hard" };
		crashSettings.difficultyLevel = new int[] { 0, 1, 2 };
		Btn ("Back", crashView.transform, Open (menu, gameView));

		// Race and Parking Menus: ordered levels whose stars and locks DiffStars shows
		for (int n = 1; n <= 3; n++) {
			// This creates Race1 to Race3. Each sets its level number and the race scene name.
			OrderLevel (raceView.transform, "Race", n, menu, SceneList.Race);
		}
		Btn ("Quick Race", raceView.transform, mpLevels.StartRaceForSelectedLevelIndex);
		Btn ("Back", raceView.transform, Open (menu, gameView));
		for (int n = 1; n <= 3; n++) {
			OrderLevel (parkingView.transform, "Parking", n, menu, SceneList.Parking);
		}
		Btn ("Quick Parking", parkingView.transform, mpLevels.StartSpeedForSelectedLevelIndex);
		Btn ("Back", parkingView.transform, Open (menu, gameView));

		// Online Menu: time trial, multiplayer and leaderboards per track
		mpLevels.mpLevels = new GameObject[] { Txt ("Track 1", onlineView.transform, "Track 1").gameObject };
		mpLevels.leaderboardIds = new string[] { "leaderboard_track_1" };
		Btn ("Time Trial", onlineView.transform, mpLevels.StartTimeTrialForSelectedLevelIndex);
		Btn ("Multiplayer", onlineView.transform, mpLevels.StartMuliplayerForSelectedLevelIndex);
		Btn ("Leaderboard", onlineView.transform, mpLevels.ShowLeaderboardForSelectedLevelIndex);
		// The Endless leaderboard passes its id directly instead of going through the selected
		// level.
		Btn ("Endless Leaderboard", onlineView.transform, () => mpLevels.ShowLeaderboardForEndless ("leaderboard_endless"));
		Btn ("Back", onlineView.transform, Open (menu, mainView));

		// Upgrades Menu: a slider, price and buy button per upgrade of the shown vehicle
		Slider[] sliders = new Slider[upgradeSlots];
		Text[] upgradePrices = new Text[upgradeSlots];
		Text[] upgradeNames = new Text[upgradeSlots];
		Image[] buyImages = new Image[upgradeSlots];
		for (int i = 0; i < upgradeSlots; i++) {
			// The copy gives each row's lambda its own slot, for the same reason as the mode index
			// above.
			int slot = i;
			Transform row = Obj ("Row " + (i + 1), upgradesView.transform).transform;
			upgradeNames[i] = Txt ("Name " + (i + 1), row, "");
			sliders[i] = Obj ("Slider " + (i + 1), row).AddComponent<Slider> ();
			upgradePrices[i] = Txt ("Price " + (i + 1), row, "");
			// Row names read "Upgrade1" to "Upgrade4", with no space. UpgradeButton returns the
			// button's own Image.
			buyImages[i] = UpgradeButton ("Upgrade" + (i + 1), row, () => upgrades.UpgradeSomething (slot));
		}
		upgrades.sliders = sliders;
		upgrades.priceLabels = upgradePrices;
		upgrades.textLabels = upgradeNames;
		upgrades.buyImages = buyImages;
		// The first row's button is the one given as upgButton.
		upgrades.upgButton = buyImages[0].GetComponent<Button> ();
		upgrades.upgOnColor = Color.green;
		upgrades.upgOffColor = Color.gray;
		upgrades.hintLabel = Txt ("Hint", upgradesView.transform, "");
		// This sets a maximum of 5 upgrades per stat.
		upgrades.maxUpgrades = 5;
		upgrades.hints = new string[] { "Upgrades stay with the vehicle.", "Win rounds to earn coins for upgrades." };
		Btn ("Back", upgradesView.transform, upgrades.SaveDataForSelectedVehicle, upgrades.BackToShowRoom,
			Open (menu, shopView), menu.MoveCamToShowroom, shop.AddShowroomRotation);

		// Tank Upgrades Menu
		Transform tankUi = tankUpgradesView.transform;
		tankUpgrades.speedSlider = Obj ("Speed Slider", tankUi).AddComponent<Slider> ();
		tankUpgrades.speedPriceLabel = Txt ("Speed Price", tankUi, "");
		// Each stat gets a slider, a price label and a buy button wired to its own upgrade method.
		tankUpgrades.speedBuyImage = UpgradeButton ("Speed", tankUi, tankUpgrades.UpgradeTopSpeed);
		tankUpgrades.forceSlider = Obj ("Force Slider", tankUi).AddComponent<Slider> ();
		tankUpgrades.forcePriceLabel = Txt ("Force Price", tankUi, "");
		tankUpgrades.forceBuyImage = UpgradeButton ("Force", tankUi, tankUpgrades.UpgradeDriveForce);
		tankUpgrades.aimSpeedSlider = Obj ("Aim Slider", tankUi).AddComponent<Slider> ();
		tankUpgrades.aimSpeedPriceLabel = Txt ("Aim Price", tankUi, "");
		tankUpgrades.aimSpeedBuyImage = UpgradeButton ("Aim", tankUi, tankUpgrades.UpgradeAimSpeed);
		tankUpgrades.upgButton = tankUpgrades.speedBuyImage.GetComponent<Button> ();
		tankUpgrades.upgOnColor = Color.green;
		tankUpgrades.upgOffColor = Color.gray;
		tankUpgrades.maxOutImage = Art ("Max Out");
		tankUpgrades.noBuyImage = Art ("No Buy");
		tankUpgrades.buyImage = Art ("Buy");
		tankUpgrades.hintLabel = Txt ("Tank Hint", tankUi, "");
		tankUpgrades.hints = new string[] { "A faster turret finds its target sooner." };
		tankUpgrades.maxUpgrades = 5;
		tankUpgrades.maxTopSpeed = 40f;
		tankUpgrades.maxDriveForce = 6000f;
		tankUpgrades.maxAimSpeed = 120f;
		// Starting values, upgrade prices and the three per-stat arrays below all hold three
		// entries each.
		tankUpgrades.startingTopSpeeds = new float[] { 15f, 18f, 20f };
		tankUpgrades.startingDriveForces = new float[] { 2500f, 3000f, 3500f };
		tankUpgrades.startingAimSpeeds = new float[] { 40f, 50f, 60f };
		// One factor per stat: 2 for top speed, 400 for drive force and 10 for aim speed. The
		// maxima above are 40, 6000 and 120.
		tankUpgrades.topSpeedUpgFactor = 2f;
		tankUpgrades.driveForceUpgFactor = 400f;
		tankUpgrades.aimSpeedUpgFactor = 10f;
		tankUpgrades.priceTopSpeed = new int[] { 100, 150, 200 };
		tankUpgrades.priceDriveForce = new int[] { 120, 170, 220 };
		tankUpgrades.priceAimSpeed = new int[] { 80, 130, 180 };
		Btn ("Back", tankUi, tankUpgrades.SaveDataForSelectedVehicle, tankUpgrades.BackToShowRoom, Open (menu, shopView));

		// Tuning Menu: pick a part, then browse and buy its variants
		GameObject tuningControls = Obj ("Tuning Controls", tuningView.transform);
		// Part names match the part objects made by TuningPartObject and the camera presets made
		// by CamPreset.
		Btn ("Spoiler", tuningControls.transform, () => tuning.SelectTunePart ("Spoiler"));
		Btn ("Rims", tuningControls.transform, () => tuning.SelectTunePart ("Rims"));
		Btn ("Back", tuningControls.transform, Open (menu, shopView));
		GameObject buyControls = Obj ("Buy Controls", tuningView.transform);
		Btn ("Previous Part", buyControls.transform, tuning.PrevPart);
		Btn ("Next Part", buyControls.transform, tuning.NextPart);
		Button buyPart = Btn ("Buy Part", buyControls.transform, tuning.BuySelectedPart);
		Transform partPriceBox = Obj ("Part Price Box", Obj ("Part Price Panel", buyControls.transform).transform).transform;
		tuning.priceLabel = Txt ("Part Price", partPriceBox, "");
		// Cancel leaves the buy controls.
		Btn ("Cancel", buyControls.transform, tuning.BackFromTuningBuy);
		// The tuning handler gets both control groups, so it can switch between choosing a part
		// and buying one.
		tuning.tuningControls = tuningControls;
		tuning.buyControls = buyControls;
		tuning.buyButton = buyPart.gameObject;
		tuning.buyOn = Art ("Buy On");
		tuning.buyOff = Art ("Buy Off");
		// The controller is fetched from the tuning car, where it was added in the showroom
		// section.
		tuning.tc = tuningCar.GetComponent<TuningController> ();
		tuning.sf = tuningFollow;
		tuning.oc = tuningOrbit;
		tuning.cameraTargets = tuningTargets;
		tuning.startingTarget = startingTarget;
		tuning.flyingTarget = flyingTarget;

		// Modules Menu
		GameObject moduleButtons = Obj ("Module Buttons", modulesView.transform);
		foreach (string type in moduleTypes) {
			string moduleType = type;
			Btn (type, moduleButtons.transform, () => moduleManager.ActivateModule (moduleType));
		}
		Btn ("Back", moduleButtons.transform, Open (menu, shopView));
		// The module controls group starts inactive, unlike the module buttons.
		GameObject moduleControls = Obj ("Module Controls", modulesView.transform, false);
		moduleManager.moduleTitle = Txt ("Module Title", moduleControls.transform, "");
		moduleManager.moduleNumLabel = Txt ("Module Name", moduleControls.transform, "");
		Btn ("Previous Module", moduleControls.transform, moduleManager.PrevActiveModule);
		Btn ("Next Module", moduleControls.transform, moduleManager.NextActiveModule);
		Btn ("Done", moduleControls.transform, moduleManager.DeactivateModule);
		moduleManager.moduleControls = moduleControls;
		moduleManager.moduleButtons = moduleButtons;
		moduleManager.moduleCamera = moduleCamera;
		// The menu's main camera is given as the showroom camera, and the separate Module Camera
		// as the module camera.
		moduleManager.showroomModuleCamera = mainCamera;
		moduleManager.voxelVehicleMods = vehicleModules;
		// Each type gets its three numbered prefabs from ModulePrefabs.
		moduleManager.ammoModules = ModulePrefabs ("Ammo");
		moduleManager.armorModules = ModulePrefabs ("Armor");
		moduleManager.engineModules = ModulePrefabs ("Engine");
		moduleManager.specialModules = ModulePrefabs ("Special");
		moduleManager.weaponModules = ModulePrefabs ("Weapon");

		// Bumpers Menu
		Btn ("Previous Bumper", bumpersView.transform, addons.DecreaseItemIndex);
		Btn ("Next Bumper", bumpersView.transform, addons.IncreaseItemIndex);
		addons.bumperPriceLabel = Txt ("Bumper Price", bumpersView.transform, "");
		// Back destroys the shown bumper before reopening the shop.
		Btn ("Back", bumpersView.transform, addons.DestroyBumper, Open (menu, shopView));
		addons.isEnabled = true;
		addons.useBumpers = true;
		addons.enabledButtons = new GameObject[] { bumpers.gameObject };
		addons.disabledButtons = new GameObject[] { bumpersLocked.gameObject };
		addons.bumperSpawnPosition = bumperSpawnPoint;
		// Three bumpers are added to the list, priced 150, 300 and 450.
		for (int i = 1; i <= 3; i++) {
			Bumpers bumper = new Bumpers ();
			bumper.bumperPrefab = EngineHost.Prefab ("Bumper " + i);
			bumper.bumperPrice = 150 * i;
			addons.bumperObjects.Add (bumper);
		}

		// Achievements Menu
		achievements.earnScoreData = new int[] { 1000, 5000, 25000 };
		achievements.collectCoinsData = new int[] { 100, 500, 2500 };
		achievements.passRingsData = new int[] { 10, 50, 100 };
		achievements.crashesData = new int[] { 5, 25, 100 };
		// Entries are built for tiers 0 and 1 only. Each entry's achievementIndex is its tier.
		for (int tier = 0; tier < 2; tier++) {
			Achievement (achievementsView.transform, "Score", AchievementUI.Achievement.Score, tier);
			Achievement (achievementsView.transform, "Coins", AchievementUI.Achievement.Coins, tier);
			Achievement (achievementsView.transform, "Rings", AchievementUI.Achievement.Rings, tier);
			Achievement (achievementsView.transform, "Crashes", AchievementUI.Achievement.Crashes, tier);
		}
		Btn ("Back", achievementsView.transform, Open (menu, mainView));

		// Reward screens: watch a video for coins (RewardsHandler and the Cash* buttons)
		GameObject rewardStart = Obj ("Reward Start Screen", ui, false);
		rewardStart.AddComponent<CashStartScreen> ();
		Btn ("Watch", rewardStart.transform).gameObject.AddComponent<CashWatchButton> ();
		Btn ("Back", rewardStart.transform).gameObject.AddComponent<CashBackButton> ();
		GameObject rewardOk = Obj ("Reward OK Screen", ui, false);
		rewardOk.AddComponent<CashScreen> ();
		Txt ("Reward Message", rewardOk.transform, "Thanks for watching! Coins added.");
		Btn ("Continue", rewardOk.transform).gameObject.AddComponent<CashNextButton> ();
		GameObject rewardNok = Obj ("Reward NOK Screen", ui, false);
		rewardNok.AddComponent<CashScreen> ();
		Txt ("Reward Failed", rewardNok.transform, "No video available, try again later.");
		Btn ("Continue", rewardNok.transform).gameObject.AddComponent<CashNextButton> ();
		// This sets a reward of 2000 coins.
		rewards.rewardAmount = 2000;
		rewards.rewardClip = Clip ("Reward", 1f);
		rewards.rewardStartScreen = rewardStart;
		rewards.rewardOKView = rewardOk;
		rewards.rewardNOKView = rewardNok;
		rewards.lastActiveView = mainView;
		// The start, OK and NOK screens are listed both in their own fields and in rewardScreens.
		rewards.rewardScreens.Add (rewardStart);
		rewards.rewardScreens.Add (rewardOk);
		rewards.rewardScreens.Add (rewardNok);

		// Get Cash Menu (RewardedVideoHandler), opened by the main menu's Free Cash button
		Btn ("Watch Video", getCashMenu.transform, rewardedVideo.ShowAd);
		Btn ("Close", getCashMenu.transform, rewardedVideo.BackToLastActiveMenu);
		// Both result pages start inactive, and their OK buttons return to the last active menu.
		GameObject okPage = Obj ("Cash OK Page", ui, false);
		Btn ("OK", okPage.transform, rewardedVideo.BackToLastActiveMenu);
		GameObject nokPage = Obj ("Cash NOK Page", ui, false);
		Btn ("OK", nokPage.transform, rewardedVideo.BackToLastActiveMenu);
		rewardedVideo.getCashMenu = getCashMenu;
		// The Free Cash button is the only object listed among the cash labels.
		rewardedVideo.getCashLabels = new GameObject[] { freeCash.gameObject };
		rewardedVideo.okPage = okPage;
		rewardedVideo.nokPage = nokPage;
		rewardedVideo.appId = "rewarded-app";
		rewardedVideo.zoneId = "rewarded-zone";
		rewardedVideo.coinsSFX = Clip ("Coins", 1f);
		// The rewarded video handler starts with the main view as its last active menu, matching
		// the Free Cash action above.
		rewardedVideo.lastActiveMenu = mainView;

		// MainMenuManager
		menu.mainMenuCamera = mainCamera;
		// The exit and options views are not in this list. They go in their own fields below.
		menu.menuViews = new GameObject[] {
			mainView, modesView, shopView, gameView, crashView, raceView, parkingView, onlineView,
			upgradesView, tankUpgradesView, tuningView, modulesView, bumpersView, achievementsView,
		};
		menu.exitMenu = exitView;
		menu.optionsMenu = optionsView;
		menu.voxelEditorButton = editor.gameObject;
		menu.weaponAmmoControl = ammoControl;
		menu.hiButton = hiButton;
		menu.lowButton = lowButton;
		menu.soundButton = soundButton;
		menu.musicButton = musicButton;
		menu.musicSource = music;
		menu.soundOnColor = Color.green;
		menu.soundOffColor = Color.gray;
		// The current active menu starts as the main view, the only view created active.
		menu.currentActiveMenu = mainView;

		// The third-person manager gets the whole canvas and the menu camera rig.
		thirdPerson.mainMenu = canvas;
		thirdPerson.menuCameraRig = cameraRig;
	}

	// Finds the shown button of that name (case ignored), as a player would click it. A button
	// on an object with a collider is reached through the collider, so it can't be clicked while
	// the collider is off (LevelHandler locks modes that way).
	public static Button FindButton (string name) {
		// FindObjectsOfType returns only active objects by default, so buttons in hidden views are
		// skipped. Many views reuse names such as "Back"; the first active match in the returned
		// order wins.
		foreach (Button button in Object.FindObjectsOfType<Button> ()) {
			if (string.Equals (button.gameObject.name, name, System.StringComparison.OrdinalIgnoreCase)) {
				Collider collider = button.GetComponent<Collider> ();
				// A button whose object has no collider is always eligible.
				if (collider == null || collider.enabled) {
					return button;
				}
			}
		}
		// Null is returned when no active button has that name, or when every match has its
		// collider off.
		return null;
	}

	// Shows a listed round only to the mode types beside it.
	static void ShowRounds (Dictionary<GameObject, ModeSettings.Type[]> playedBy, ModeSettings.Type type) {
		foreach (KeyValuePair<GameObject, ModeSettings.Type[]> round in playedBy) {
			// Membership is tested with Array.IndexOf. For Tank, Arena, Endless, Hunt, Zombies and
			// the crash levels stay shown. For Bikes, every listed round is hidden.
			round.Key.SetActive (System.Array.IndexOf (round.Value, type) >= 0);
		}
	}

	static bool HasVehicles (PlayersList players, int modeType) {
		// The scan stops at the first vehicle of the type. An empty list gives false.
		foreach (PlayerSettings player in players.player) {
			if ((int)player.type == modeType) {
				return true;
			}
		}
		return false;
	}

	static GameObject CrashLevel (Transform parent, int number, MainMenuManager menu, MenuLevelManager levelManager, MenuLevels menuLevels) {
		// The lambda captures this variable, not its value. It is set on the next lines, before
		// any click can run, so MenuSetStarsData reaches the added component.
		StarsManager stars = null;
		Button level = Btn (number.ToString (), parent,
			() => stars.MenuSetStarsData (), () => menuLevels.SetLevelIndex (number),
			() => levelManager.SetSceneLevel (number), () => menu.SetSceneLevel (number));
		stars = level.gameObject.AddComponent<StarsManager> ();
		// Star times drop by 10 per level and scores scale with it. Level 1 gives 110, 80 and 50
		// with 1000, 2000 and 3000. Level 3 gives 90, 60 and 30 with 3000, 6000 and 9000.
		stars.oneStarTime = 120 - number * 10;
		stars.twoStarsTime = 90 - number * 10;
		stars.threeStarsTime = 60 - number * 10;
		stars.oneStarScore = 1000 * number;
		stars.twoStarsScore = 2000 * number;
		stars.threeStarsScore = 3000 * number;
		Img ("Lock", level.transform, Art ("Lock"));
		Txt ("Text 1", level.transform, "").gameObject.AddComponent<LevelNum> ();
		stars.starsPlaceholder = Img ("Stars", level.transform, Art ("No Stars")).gameObject;
		Img ("HowTo", level.transform, Art ("How To"));
		return level.gameObject;
	}

	static void OrderLevel (Transform parent, string mode, int number, MainMenuManager menu, string sceneName) {
		// Each level gets a slot named by its number. The slot holds the number text and a button
		// named after the mode, such as "Race2".
		Transform slot = Obj (number.ToString (), parent).transform;
		Txt ("Number", slot, "").gameObject.AddComponent<LevelNum> ();
		Button level = Btn (mode + number, slot, () => menu.SetLevelNumber (number), () => menu.SetSceneName (sceneName));
		DiffStars stars = Img ("Stars", level.transform, null).gameObject.AddComponent<DiffStars> ();
		stars.noStars = Art ("No Stars");
		stars.oneStar = Art ("One Star");
		stars.twoStars = Art ("Two Stars");
		stars.threeStars = Art ("Three Stars");
	}

	static void Achievement (Transform parent, string kind, AchievementUI.Achievement achievement, int tier) {
		// Entry names read, for example, "Score 1" for tier 0, with a goal text named "Score 1
		// Goal".
		GameObject entry = Obj (kind + " " + (tier + 1), parent);
		AchievementUI ui = entry.AddComponent<AchievementUI> ();
		ui.selectedAchievement = achievement;
		ui.achievementIndex = tier;
		Txt (kind + " " + (tier + 1) + " Goal", entry.transform, "");
		// The badge shows the locked art, and the unlocked art is kept for AchievementUnlockedBG.
		Img ("Badge", entry.transform, Art ("Locked Badge")).gameObject.AddComponent<AchievementUnlockedBG> ().onSprite = Art ("Unlocked Badge");
	}

	// A buy button of the upgrade panels: its Image child shows while it can be bought, its Text
	// child once the upgrade is maxed out.
	static Image UpgradeButton (string name, Transform parent, UnityAction onClick) {
		Button button = Btn (name, parent, onClick);
		Img ("Image", button.transform, Art ("Buy Upgrade"));
		// The MAX text starts disabled.
		Txt ("Text", button.transform, "MAX").enabled = false;
		// The returned Image is the one on the button's own object, not the child named "Image".
		return button.GetComponent<Image> ();
	}

	static void ControllerChoice (Transform parent, string name, ControllerType.controllerType type) {
		Button button = Btn (name, parent);
		// Art names come from the choice name. Keypad starts with "Keypad Off" shown and keeps
		// "Keypad On" as its enabled texture.
		button.GetComponent<Image> ().sprite = Art (name + " Off");
		ControllerType choice = button.gameObject.AddComponent<ControllerType> ();
		choice._controllerType = type;
		choice.enabledTexture = Art (name + " On");
		button.onClick.AddListener (choice.Check);
	}

	static void TuningPartObject (Transform car, string name, int price, bool firstPartEnabled, int variants, Material paint) {
		GameObject partObject = Obj (name, car);
		TuningPart part = partObject.AddComponent<TuningPart> ();
		part.isShowroomDummy = true;
		part.partChangePrice = price;
		part.firstPartEnabled = firstPartEnabled;
		// Variants are named from 1, such as "Rims 1" to "Rims 3". Each is a child with a renderer
		// using the shared paint.
		for (int i = 1; i <= variants; i++) {
			Obj (name + " " + i, partObject.transform).AddComponent<MeshRenderer> ().sharedMaterial = paint;
		}
	}

	static void CamPreset (Transform targets, string name, Vector3 offset, float distance, float angleY) {
		// The preset's position is the targets parent plus the offset, so presets move with the
		// car's position.
		Transform target = At (name, targets, targets.position + offset);
		CamHelper preset = target.gameObject.AddComponent<CamHelper> ();
		preset.distance = distance;
		// Every preset uses a drift range of 0.5 and a pitch of 20 degrees. Only distance and yaw
		// differ.
		preset.maxDriftRange = 0.5f;
		preset.angleX = 20f;
		preset.angleY = angleY;
	}

	static GameObject ModuleSlot (Transform vehicle, string type, Vector3 offset) {
		Transform slot = At (type + " Slot", vehicle, vehicle.position + offset);
		// Tags are built from the type, such as "AmmoModule" and "AmmoCamTarget". Unity throws
		// when an undefined tag is assigned, so these tags must exist in the project's tag list.
		slot.gameObject.tag = type + "Module";
		// The camera target lies at twice the slot's offset from the vehicle, further out along
		// the same direction.
		Transform camTarget = At (type + " Cam Target", vehicle, vehicle.position + offset * 2f);
		camTarget.gameObject.tag = type + "CamTarget";
		return slot.gameObject;
	}

	static GameObject[] ModulePrefabs (string type) {
		// Each type has three prefabs, named "<type> Module 1" to "3".
		return new GameObject[] { EngineHost.Prefab (type + " Module 1"), EngineHost.Prefab (type + " Module 2"), EngineHost.Prefab (type + " Module 3") };
	}

	static UnityAction Open (MainMenuManager menu, GameObject view) {
		// Each call makes a new action that shows the given view through the menu manager.
		return () => menu.EnableMenu (view);
	}

	// A menu view: AnalyticsUI reports it each time it is shown.
	static GameObject View (string name, Transform canvas, bool active) {
		GameObject view = Obj (name, canvas, active);
		// Every view carries AnalyticsUI.
		view.AddComponent<AnalyticsUI> ();
		return view;
	}

	static T Manager<T> (string name) where T : Component {
		// Each manager gets a new root object of its own.
		return Obj (name, null).AddComponent<T> ();
	}

	static void Place (Transform t, Vector3 position, Vector3 lookAt) {
		t.position = position;
		// When the target equals the position the direction is zero and has no look rotation, so
		// the rotation is left unchanged.
		if (lookAt != position) {
			t.rotation = Quaternion.LookRotation (lookAt - position);
		}
	}
}
