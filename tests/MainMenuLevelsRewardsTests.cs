/*
 * Drives the loaded main menu through clicks and simulated time, then checks what reaches
 * PlayerPrefs, the labels and sprites, and the active scene. It covers level stars and locks,
 * crash settings, achievement badges, rewarded-video payouts and their time gates, the buttons
 * that start play, mission statistics and hull info. Each test begins from EngineHost.Reset and
 * the shared LoadMenu and Click helpers from MainMenuTests. Those helpers build the menu from
 * build index 0 and pace each click past the shop's cooldown. The current culture is held at
 * invariant for the whole test and put back in Dispose.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static MainMenuTests;

// The main menu's level select, crash settings, achievements, rewards, the
// buttons that start play, and the statistics and hull info, driven through the menu as the
// program builds and loads it.
public class MainMenuLevelsRewardsTests : IDisposable
{
	/// <summary>
	/// Every save key below is this prefix plus a name, so keys written here match the keys the
	/// menu code reads.
	/// </summary>
	const string P = Vehicles.PrefsPrefix;
	/// <summary>
	/// Captured when the instance is built, before the constructor swaps the culture, so Dispose
	/// can restore the runner's own culture.
	/// </summary>
	readonly CultureInfo culture = CultureInfo.CurrentCulture;

	public MainMenuLevelsRewardsTests ()
	{
		// Starts each test from an empty engine and empty prefs, so saved stars, coins and reward
		// times never leak between tests.
		EngineHost.Reset ();
		// Invariant culture fixes number formatting, such as the "5,000" goal labels and the
		// digits of the saved reward time, whatever machine runs the tests.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
	}

	public void Dispose ()
	{
		// Undoes the constructor's culture change, so later tests in the same process see the
		// original culture.
		CultureInfo.CurrentCulture = culture;
	}

	/// <summary>
	/// Fails with the button's name when it is not shown, then returns it for further checks.
	/// </summary>
	static Button Shown (string name)
	{
		Button button = MainMenuScene.FindButton (name);
		Assert.True (button != null, name);
		return button;
	}

	/// <summary>
	/// Reads the name of the sprite currently on the transform's Image, which is how star and badge
	/// states are compared.
	/// </summary>
	static string Sprite (Transform t)
	{
		return t.GetComponent<Image> ().sprite.name;
	}

	static string Label (string name)
	{
		// Returns the text of the named Text object, and throws if no active object has that name.
		return GameObject.Find (name).GetComponent<Text> ().text;
	}

	static string Scene ()
	{
		return SceneManager.GetActiveScene ().name;
	}

	/// <summary>
	/// Writes the reward time as day.month.year.hour.minute.second with no zero padding, counted
	/// back from now. For example, 4 hours ago at 14:05:09 on day 7 of month 3 of year Y gives
	/// "7.3.Y.10.5.9".
	/// </summary>
	static void SaveRewardTime (double hoursAgo)
	{
		DateTime t = DateTime.Now.AddHours (-hoursAgo);
		PlayerPrefs.SetString (P + "RewardVideoTime", t.Day + "." + t.Month + "." + t.Year + "." + t.Hour + "." + t.Minute + "." + t.Second);
	}

	// ---- 7. Level select

	[Fact]
	public void LevelSelectShowsSavedStarsOpensUnlockedLevelsAndSavesTheChoice ()
	{
		// Crash levels keep stars under "Level N_currentLevelStars" and unlock under
		// "unlockedLevelCount". Race levels use "_starsForLevel_N" and "_UnlockedLevelCount", so
		// each menu is seeded through its own keys.
		PlayerPrefs.SetInt (P + "Level 1_currentLevelStars", 2);
		PlayerPrefs.SetInt (P + "Level 2_currentLevelStars", 3);
		PlayerPrefs.SetInt (P + "unlockedLevelCount", 1);
		PlayerPrefs.SetInt (P + "_starsForLevel_1", 3);
		PlayerPrefs.SetInt (P + "_UnlockedLevelCount", 1);
		LoadMenu ();
		Click ("Play", "Cars", "Select", "Race");

		// Race 1 reads its three stars from _starsForLevel_1, and Race 2 has no race-star key, so
		// it shows none. With an unlocked count of 1, Race 3 stays non-interactable.
		Assert.Equal ("Three Stars", Sprite (Shown ("Race1").transform.Find ("Stars")));
		Assert.Equal ("No Stars", Sprite (Shown ("Race2").transform.Find ("Stars")));
		Assert.False (Shown ("Race3").interactable);
		Click ("Race2");
		Assert.Equal (2, PlayerPrefs.GetInt (P + "_OrderLevelNumber"));
		Assert.Equal ("Level 2", PlayerPrefs.GetString (P + "SelectedLevelGameObjectName"));
		// The race scene has loaded by half a second after the click.
		EngineHost.RunSeconds (0.5f);
		Assert.Equal (SceneList.Race, Scene ());

		LoadMenu ();
		Click ("Play", "Cars", "Select", "Crash");
		Transform level2 = Shown ("2").transform;
		// Crash levels 1 and 2 show the 2 and 3 stars seeded under their "Level
		// N_currentLevelStars" keys. With the count at 1, level 3 shows its lock and refuses the
		// click.
		Assert.Equal ("Two Stars", Sprite (Shown ("1").transform.Find ("Stars")));
		Assert.Equal ("Three Stars", Sprite (level2.Find ("Stars")));
		Assert.Equal ("2", level2.Find ("Text 1").GetComponent<Text> ().text);
		Assert.True (Shown ("3").transform.Find ("Lock").gameObject.activeSelf);
		Assert.False (EngineHost.Click (Shown ("3")));

		// Clicking crash level 2 saves its star thresholds for time and score as comma-separated
		// strings, its number, and a survival flag of "No" before the scene changes.
		Assert.True (EngineHost.Click (level2.GetComponent<Button> ()));
		Assert.Equal ("100,70,40", PlayerPrefs.GetString (P + "starTimesData_Level 2"));
		Assert.Equal ("2000,4000,6000", PlayerPrefs.GetString (P + "starScoreData_Level 2"));
		Assert.Equal (2, PlayerPrefs.GetInt (P + "PlayingLevelNumber"));
		Assert.Equal ("No", PlayerPrefs.GetString (P + "isSurvival"));
		// The level's stars are saved under SceneIndex, which MenuLevelManager reads per level.
		Assert.Equal ("Level 2", PlayerPrefs.GetString (P + "SceneIndex"));
		// The menu is still active at 0.9 s and the crash level has loaded by 1.1 s, so the load
		// is delayed by about a second.
		EngineHost.RunSeconds (0.9f);
		Assert.Equal (SceneList.MainMenu, Scene ());
		EngineHost.RunSeconds (0.2f);
		Assert.Equal (SceneList.CrashLevelPrefix + 2, Scene ());
	}

	// A crash level won from its button shows its score (the damage done) and Restart; the level
	// keeps the stars its time or its score earned.
	[Theory]
	[InlineData (0f, "Three Stars")]
	[InlineData (120f, "One Star")]
	public void CrashLevelWonShowsItsScoreAndEarnsStars (float wait, string stars)
	{
		LoadMenu ();
		// Opening crash level 1 and pressing Play inside it starts the round, and the wait then
		// sets how long the win takes.
		Click ("Play", "Cars", "Select", "Crash", "1");
		EngineHost.RunSeconds (0.5f);
		Click ("Play");
		EngineHost.RunSeconds (wait);
		// Only AI cars take hits. Each of their parts is struck for 30 damage so every opponent is
		// wrecked and the round is won.
		foreach (DamageManager car in UnityEngine.Object.FindObjectsOfType<DamageManager> ()) {
			foreach (GameObject part in car.isAI ? car.parts : new GameObject[0]) {
				ArenaEndlessTests.Hit (part, 30f);
			}
		}
		EngineHost.RunSeconds (4.1f);
		// The Total label shows the damage dealt as the score. The Restart button must be shown on
		// the win screen.
		Assert.Equal ("1920", Label ("Total"));
		Shown ("Restart");
		LoadMenu ();
		Click ("Play", "Cars", "Select", "Crash");
		// Winning at once earns three stars and winning after 120 s earns one, so time or score
		// decides the saved stars.
		Assert.Equal (stars, Sprite (Shown ("1").transform.Find ("Stars")));
	}

	// ---- 8. Crash settings

	[Fact]
	public void CrashSettingsSeedDefaultsClampChangesAndToggleBounce ()
	{
		LoadMenu ();
		// Loading the menu seeds the crash defaults when none are saved: difficulty index 1, 3
		// opponents and a spawn delay of 7.
		Assert.Equal (1, PlayerPrefs.GetInt (P + "_difficultyLevelIndex"));
		Assert.Equal (3, PlayerPrefs.GetInt (P + "_maxOpponentsCar"));
		Assert.Equal (7, PlayerPrefs.GetInt (P + "_spawnDelayCar"));
		Click ("Play", "Cars", "Select", "Crash");
		Assert.Equal ("Normal", Label ("Difficulty"));
		Assert.Equal ("3", Label ("Opponents"));
		Assert.Equal ("7", Label ("Spawn Delay"));

		// The settings are clamped. Difficulty goes from 1 to 2 (Hard) and the second Up does
		// nothing. Opponents go from 3 to 2 and the second Down does nothing. Delay goes from 7 to
		// 10 and the fourth Up does nothing. Each change is saved right away.
		Click ("Difficulty Up", "Difficulty Up", "Opponents Down", "Opponents Down", "Delay Up", "Delay Up", "Delay Up", "Delay Up");
		Assert.Equal ("Hard", Label ("Difficulty"));
		Assert.Equal ("2", Label ("Opponents"));
		Assert.Equal ("10", Label ("Spawn Delay"));
		Assert.Equal (2, PlayerPrefs.GetInt (P + "_difficultyLevelIndex"));
		Assert.Equal (2, PlayerPrefs.GetInt (P + "_maxOpponentsCar"));
		Assert.Equal (10, PlayerPrefs.GetInt (P + "_spawnDelayCar"));

		// Bounce is one pair of buttons where only the one for the other state is shown. Bounce
		// Off sets _superBounceMode to 1 and swaps in Bounce On, which sets it back to 0.
		Click ("Bounce Off");
		Assert.Null (MainMenuScene.FindButton ("Bounce Off"));
		Assert.Equal (1, PlayerPrefs.GetInt (P + "_superBounceMode"));
		Click ("Bounce On");
		Assert.Null (MainMenuScene.FindButton ("Bounce On"));
		Assert.NotNull (MainMenuScene.FindButton ("Bounce Off"));
		Assert.Equal (0, PlayerPrefs.GetInt (P + "_superBounceMode"));
	}

	// Survival and, with the tanks bought, tank hunt bring the crash settings' defaults: three
	// opponents, 7 s apart, from 10 s or 5 s after the scene loads.
	[Theory]
	[InlineData ("Cars", "Survival", 10f)]
	[InlineData ("Tanks", "Hunt", 5f)]
	public void SurvivalAndHuntBringOpponentsAtTheSavedDelay (string mode, string start, float first)
	{
		LoadMenu ();
		Click ("Play");
		// Purchase(3) owns the tank mode, so the Tanks button and its Hunt round exist.
		UnityEngine.Object.FindObjectOfType<LevelHandler> ().Purchase (3);
		Click (mode, "Select", start);
		// By first + 0.5 s the first opponent is present. It is still alone at first + 7.3 s, and
		// the second has arrived by first + 7.7 s, so the spawns are 7 s apart.
		EngineHost.RunSeconds (first + 0.5f);
		Assert.Single (UnityEngine.Object.FindObjectsOfType<SAICSmartAICar> ());
		EngineHost.RunSeconds (6.8f);
		Assert.Single (UnityEngine.Object.FindObjectsOfType<SAICSmartAICar> ());
		EngineHost.RunSeconds (0.4f);
		Assert.Equal (2, UnityEngine.Object.FindObjectsOfType<SAICSmartAICar> ().Length);
	}

	// ---- 9. Achievements

	[Fact]
	public void AchievementsShowTheirGoalsAndTheReachedTiersBadges ()
	{
		// The saved values are the reached tier counts: two score tiers and one coin tier, so only
		// those badges unlock.
		PlayerPrefs.SetInt (AchievementManager.earnScorePrefIndex (), 2);
		PlayerPrefs.SetInt (AchievementManager.collectCoinsPrefIndex (), 1);
		LoadMenu ();
		Click ("Achievements");
		Assert.Equal ("Earn Score: 5,000", Label ("Score 2 Goal"));
		Assert.Equal ("Collect Coins: 100", Label ("Coins 1 Goal"));
		Assert.Equal ("Pass Rings: 50", Label ("Rings 2 Goal"));
		Assert.Equal ("Crash Heli: 5", Label ("Crashes 1 Goal"));
		// Score 1, Score 2 and Coins 1 fall within the saved tiers. Coins 2 and the untouched
		// rings and crash entries must show the locked badge.
		string[] unlocked = { "Score 1", "Score 2", "Coins 1" };
		foreach (string entry in new[] { "Score 1", "Score 2", "Coins 1", "Coins 2", "Rings 1", "Crashes 1" }) {
			string badge = Array.IndexOf (unlocked, entry) >= 0 ? "Unlocked Badge" : "Locked Badge";
			Assert.Equal (badge, Sprite (GameObject.Find (entry).transform.Find ("Badge")));
		}
	}

	// ---- 10. Rewards

	[Fact]
	public void WatchingARewardedVideoPaysCoinsAndStarsAndReturnsToTheShop ()
	{
		LoadMenu ();
		Click ("Play", "Cars");
		Button getCash = Shown ("Get Cash");
		GameObject shop = getCash.transform.parent.gameObject;
		// Get Cash hides the shop panel and opens the reward start screen, whose Watch button
		// counts down.
		Assert.True (EngineHost.Click (getCash));
		EngineHost.RunSeconds (0.1f);
		Assert.False (shop.activeSelf);
		Button watch = Shown ("Watch");
		// After 0.1 s of a 5 s countdown the label reads 4.9 s. A click is refused until the
		// countdown ends and the label changes to WATCH NOW.
		Assert.Equal ("WAIT 4.9s", watch.GetComponentInChildren<Text> ().text);
		Assert.False (EngineHost.Click (watch));
		EngineHost.RunSeconds (5f);
		Assert.Equal ("WATCH NOW", watch.GetComponentInChildren<Text> ().text);

		// The watched video pays 2000 coins and 2 stars, hides both reward buttons, saves the
		// reward time and shows the OK screen.
		Assert.True (EngineHost.Click (watch));
		Assert.Equal ("2000", Label ("Coins"));
		Assert.Equal (2000, PlayerPrefs.GetInt (P + "PlayerCoins"));
		Assert.Equal (2, PlayerPrefs.GetInt (P + "_totalGameStars"));
		Assert.False (getCash.gameObject.activeSelf);
		Assert.False (watch.gameObject.activeSelf);
		Assert.True (PlayerPrefs.HasKey (P + "RewardVideoTime"));
		Assert.NotNull (GameObject.Find ("Reward OK Screen"));
		// One frame passes so the OK screen's Continue button is ready before it is clicked.
		// Continue then closes that screen and brings the shop back.
		EngineHost.Frame ();
		Click ("Continue");
		Assert.Null (GameObject.Find ("Reward OK Screen"));
		Assert.True (shop.activeSelf);
		// A button that registers later in the session stays hidden with the others.
		GameObject late = UnityEngine.Object.Instantiate (getCash.gameObject);
		late.transform.SetParent (shop.transform);
		late.SetActive (true);
		EngineHost.RunSeconds (0.1f);
		Assert.False (late.activeSelf || getCash.gameObject.activeSelf);

		// The saved time closes the gate of the next visit.
		LoadMenu ();
		// The saved time is now recent, so the 6-hour Free Cash button no longer appears on the
		// next load.
		Assert.Null (MainMenuScene.FindButton ("Free Cash"));
	}

	// RewardsHandler's buttons show past 3 hours since the last reward, RewardedVideoHandler's
	// past 6 hours.
	[Theory]
	[InlineData (0.2, false, false)]
	[InlineData (4, true, false)]
	[InlineData (7, true, true)]
	public void CashButtonsShowOnlyLongEnoughAfterTheLastReward (double hoursAgo, bool getCash, bool freeCash)
	{
		// With the reward 0.2 h ago neither button shows, at 4 h only Get Cash (3-hour gate)
		// shows, and at 7 h both show.
		SaveRewardTime (hoursAgo);
		LoadMenu ();
		Assert.Equal (freeCash, MainMenuScene.FindButton ("Free Cash") != null);
		Click ("Play", "Cars");
		Assert.Equal (getCash, MainMenuScene.FindButton ("Get Cash") != null);
	}

	[Fact]
	public void UnityAdsVideoRewardsAndBackReturnsToTheLastView ()
	{
		LoadMenu ();
		// Switching to the Unity Ads path still has to pay the same 2000 coins.
		RewardsHandler.Instance.useUnity = true;
		// Back from the reward start screen closes it and returns to the Shop Menu it was opened
		// from.
		Click ("Play", "Cars", "Get Cash", "Back");
		Assert.Null (GameObject.Find ("Reward Start Screen"));
		Assert.NotNull (GameObject.Find ("Shop Menu"));
		Click ("Get Cash");
		EngineHost.RunSeconds (5f);
		Click ("Watch");
		Assert.Equal (2000, PlayerPrefs.GetInt (P + "PlayerCoins"));
	}

	// A video watched from the Get Cash menu gives RewardedVideoHandler's reward.
	[Fact]
	public void FreeCashMenuRewardIsSavedAndClosesTheMenu ()
	{
		LoadMenu ();
		RewardedVideoHandler handler = UnityEngine.Object.FindObjectOfType<RewardedVideoHandler> ();
		Button freeCash = Shown ("Free Cash");
		// Watch Video pays at once and opens the Cash OK page, then closes the Get Cash menu.
		Click ("Free Cash", "Watch Video");
		Assert.NotNull (GameObject.Find ("Cash OK Page"));
		// Half a second later the 10000 coins are saved and shown, the Free Cash button is hidden,
		// the reward time is saved and the handler's sound is playing.
		EngineHost.RunSeconds (0.5f);
		Assert.Equal (10000, PlayerPrefs.GetInt (P + "PlayerCoins"));
		Assert.Equal ("10000", Label ("Coins"));
		Assert.Null (GameObject.Find ("Get Cash Menu"));
		Assert.False (freeCash.gameObject.activeSelf);
		Assert.True (PlayerPrefs.HasKey (P + "RewardVideoTime"));
		Assert.True (handler.GetComponentInChildren<AudioSource> ().isPlaying);
		Click ("OK");
		Assert.Null (GameObject.Find ("Cash OK Page"));

		// Two hours across a month's end count as two hours.
		DateTime end = new DateTime (2024, 3, 31, 23, 0, 0);
		// Both handlers' CalcTimeDiff return the gap in seconds, so two hours crossing a month's
		// end give 2 × 3600 = 7200.
		Assert.Equal (7200, handler.CalcTimeDiff (end.AddHours (2), end));
		Assert.Equal (7200, RewardsHandler.Instance.CalcTimeDiff (end.AddHours (2), end));
	}

	// ---- 12. Starting play

	[Fact]
	public void HighwaySavesTheChoiceShowsAnInterstitialAndLoadsASecondLater ()
	{
		LoadMenu ();
		Click ("Play", "Cars", "Select");
		// Highway saves Level 1 as the selected level and the highway scene as the loaded scene
		// name before any load starts.
		Assert.True (EngineHost.Click (Shown ("Highway")));
		Assert.Equal ("Level 1", PlayerPrefs.GetString (P + "SelectedLevelGameObjectName"));
		Assert.Equal (SceneList.Highway, PlayerPrefs.GetString (P + "_loadedSceneName"));
		// The menu is still active at 0.9 s and the highway scene has loaded by 1.1 s.
		EngineHost.RunSeconds (0.9f);
		Assert.Equal (SceneList.MainMenu, Scene ());
		EngineHost.RunSeconds (0.2f);
		Assert.Equal (SceneList.Highway, Scene ());
	}

	// Choosing a mode shows only the rounds, and crash levels, that its vehicles can play.
	[Fact]
	public void GameMenuShowsTheRoundsTheChosenModeCanPlay ()
	{
		LoadMenu ();
		// Purchase(5) owns the mode with the Weapons button, so its list of rounds can be checked.
		UnityEngine.Object.FindObjectOfType<LevelHandler> ().Purchase (5);
		Click ("Play", "Helis", "Select");
		// The Helis mode shows these rounds in this order and hides the others, such as Zombies.
		// Its crash menu offers no numbered levels.
		Assert.Equal ("Arena, Free Ride, Crash, Race, Parking, Highway, Back", Rounds ());
		Click ("Crash");
		Assert.Null (MainMenuScene.FindButton ("1"));
		Click ("Back", "Back", "Back", "Weapons", "Select");
		Assert.Equal ("Free Ride, Crash, Race, Zombies, Back", Rounds ());
		// Going back to Cars, level 1 of the crash menu is shown again and clicks without failing.
		Click ("Back", "Back", "Cars", "Select", "Crash", "1");
	}

	static string Rounds ()
	{
		Transform menu = GameObject.Find ("Game Menu").transform;
		// Lists the names of the active children of Game Menu, in their sibling order and joined
		// by ", ", which is the order the asserts spell out.
		return string.Join (", ", Enumerable.Range (0, menu.childCount).Select (menu.GetChild).Where (round => round.gameObject.activeSelf).Select (round => round.name));
	}

	// MPLevelManager's Start* buttons and the time trial through GPGSActions.
	[Theory]
	[InlineData ("Play,Cars,Select,Arena", SceneList.VoxelArena, "No", "No", 1f)]
	[InlineData ("Play,Cars,Select,Endless", SceneList.ArenaEndless, "No", "No", 1f)]
	[InlineData ("Play,Cars,Select,Survival", SceneList.ArenaEndless, "Yes", "No", 1f)]
	[InlineData ("Play,Tanks,Select,Hunt", SceneList.ArenaEndless, "No", "Yes", 1f)]
	[InlineData ("Play,Cars,Select,Free Ride", SceneList.FreeRide, "", "", 1f)]
	[InlineData ("Play,Cars,Select,Race,Quick Race", SceneList.Race, "", "", 1f)]
	[InlineData ("Play,Cars,Select,Parking,Quick Parking", SceneList.Parking, "", "", 1f)]
	[InlineData ("Play,Cars,Select,Crash,Crash Arena", SceneList.Crash, "", "", 1f)]
	[InlineData ("Online,Time Trial", SceneList.TimeTrial, "", "", 0f)]
	public void PlayButtonsSaveTheirChoiceAndLoadTheirScene (string path, string scene, string survival, string special, float delay)
	{
		LoadMenu ();
		// Purchase(3) makes the tank Hunt row playable. Every other row ignores it.
		UnityEngine.Object.FindObjectOfType<LevelHandler> ().Purchase (3);
		string[] names = path.Split (',');
		// The path is clicked with Click's pacing except for its last button, which is clicked
		// directly so the load delay is timed from that click.
		Click (names[..^1]);
		Assert.True (EngineHost.Click (Shown (names[^1])));
		// Every start button saves Level 1 as the scene index and selected level. The survival and
		// special flags are "Yes" or "No" for the arena rounds and left empty for the rest.
		Assert.Equal ("Level 1", PlayerPrefs.GetString (P + "SceneIndex"));
		Assert.Equal ("Level 1", PlayerPrefs.GetString (P + "SelectedLevelGameObjectName"));
		Assert.Equal (survival, PlayerPrefs.GetString (P + "isSurvival"));
		Assert.Equal (special, PlayerPrefs.GetString (P + "isSpecial"));
		// The scene is still the menu just before the delay ends and has changed by 0.05 s after
		// it.
		EngineHost.RunSeconds (delay - 0.05f);
		Assert.Equal (SceneList.MainMenu, Scene ());
		EngineHost.RunSeconds (0.1f);
		Assert.Equal (scene, Scene ());
	}

	// Free Ride is a plain round: the chosen helicopter is put there, its engine runs up and the
	// throttle lifts it.
	[Fact]
	public void FreeRideFliesTheChosenHelicopterWithTheThrottle ()
	{
		LoadMenu ();
		Click ("Play", "Helis", "Select", "Free Ride");
		// Six seconds lets the round load and the chopper's engine run up before the throttle is
		// applied.
		EngineHost.RunSeconds (6f);
		Rigidbody body = GameManager.I.playerObject.GetComponent<Rigidbody> ();
		Assert.Equal ("Voxel Chopper(Clone)", body.name);
		EngineHost.SetAxis ("Vertical", 1f);
		EngineHost.RunSeconds (1f);
		// One second of full Vertical input brings the body's upward speed to 3, checked to three
		// decimals.
		Assert.Equal (3f, body.velocity.y, 3);
	}

	[Fact]
	public void EditorButtonSavesTheShownVehicleAndLoadsTheEditor ()
	{
		// Owning car 1 lets Next move the showroom to it, so the editor must receive index 1
		// rather than the starting car.
		PlayerPrefs.SetInt (P + "OwnedCarIndex1", 1);
		LoadMenu ();
		Click ("Play", "Cars", "Next");
		Assert.True (EngineHost.Click (Shown ("Editor")));
		// editingVehicleIndex is saved without the shared prefix, unlike the other keys.
		Assert.Equal (1, PlayerPrefs.GetInt ("editingVehicleIndex"));
		EngineHost.RunSeconds (0.95f);
		Assert.Equal (SceneList.MainMenu, Scene ());
		EngineHost.RunSeconds (0.1f);
		Assert.Equal (SceneList.VoxelEditor, Scene ());
	}

	// Third-person play starts where GameManager holds the player character, as the shooter scene
	// holds it; here that player and its start button are added to the loaded menu.
	[Fact]
	public void ThirdPersonGameSwapsTheMenuForThePlayersCanvasAndCameras ()
	{
		LoadMenu ();
		ThirdPersonController tpc = null;
		// Build adds these objects to the already loaded menu scene. Their camera and canvas
		// children start inactive, so the switch has to turn them on.
		EngineHost.Build (() => {
			GameObject player = new GameObject ("Block Runner");
			tpc = player.AddComponent<ThirdPersonController> ();
			tpc.headVolume = new GameObject ("Head").transform;
			tpc.headPlaceholder = new GameObject ("Head Placeholder").transform;
			tpc.headVolume.SetParent (player.transform);
			tpc.headPlaceholder.SetParent (player.transform);
			tpc.playerCanvas = Child ("Player Canvas", player);
			tpc.uiCam = Child ("UI Camera", player);
			tpc.mainCam = Child ("Player Camera", player);
			new GameObject ("GameManager").AddComponent<GameManager> ().playerObject = player;
			GameObject start = new GameObject ("Third Person");
			start.AddComponent<Image> ();
			// The start button calls ThirdPersonManager.Instance directly, so the manager must
			// already exist in the loaded menu.
			start.AddComponent<Button> ().onClick.AddListener (ThirdPersonManager.Instance.StartThirdPersonGame);
		});
		// A short run lets the new objects start before the button is clicked.
		EngineHost.RunSeconds (0.1f);
		Click ("Third Person");
		// Starting third-person play removes the menu Canvas and Menu Camera Rig. It also takes
		// the GameManager's player controller and activates its canvas and both cameras.
		Assert.Null (GameObject.Find ("Canvas"));
		Assert.Null (GameObject.Find ("Menu Camera Rig"));
		Assert.Same (tpc, ThirdPersonManager.Instance.tpc);
		Assert.True (tpc.playerCanvas.activeSelf && tpc.uiCam.activeSelf && tpc.mainCam.activeSelf);
	}

	static GameObject Child (string name, GameObject parent)
	{
		GameObject go = new GameObject (name);
		go.transform.SetParent (parent.transform);
		// Children are created inactive, so the test can see the third-person start turn them on.
		go.SetActive (false);
		return go;
	}

	// ---- 13. Statistics and info

	[Fact]
	public void StatisticsLoadAndKeepOnlyHigherBestsAndHullInfoFollowsHealth ()
	{
		// The mission counters are loaded from prefs when the menu starts, as timesPlayed shows.
		PlayerPrefs.SetInt (P + "timesPlayed", 4);
		PlayerPrefs.SetInt (P + "maxScoreTotal", 120);
		PlayerPrefs.SetFloat (P + "timeSinceDamageBest", 30.5f);
		LoadMenu ();
		MissionManager missions = MissionManager.Instance;
		Assert.Equal (4, missions.timesPlayed);
		// timesPlayed always goes up by one. The two bests are only replaced by higher values, so
		// 100 and 20 leave 120 and 30.5, while 150 and 45 replace them.
		missions.UpdateTimesPlayed ();
		missions.UpdateMaxScoreTotal (100);
		missions.UpdateTimeSinceDamageBest (20f);
		Assert.Equal (5, PlayerPrefs.GetInt (P + "timesPlayed"));
		Assert.Equal (120, PlayerPrefs.GetInt (P + "maxScoreTotal"));
		Assert.Equal (30.5f, PlayerPrefs.GetFloat (P + "timeSinceDamageBest"));
		missions.UpdateMaxScoreTotal (150);
		missions.UpdateTimeSinceDamageBest (45f);
		Assert.Equal (150, PlayerPrefs.GetInt (P + "maxScoreTotal"));
		Assert.Equal (45f, PlayerPrefs.GetFloat (P + "timeSinceDamageBest"));

		// The info label joins the vehicle name and its armor value with "\n\r".
		Assert.Equal ("Menu Heli\n\rHull Armor: 4", Label ("Vehicle Info"));
		Assert.Equal ("Three Stars", Sprite (GameObject.Find ("Hull Stars").transform));
		GameObject heli = GameObject.FindGameObjectWithTag ("Player");
		// The tag finds the menu heli. Its name is set to the clone form before ChangeVehicleInfo
		// refreshes the label, and at 50 health the armor reads 2.
		heli.name = "Menu Heli(Clone)";
		PlayerHealth health = heli.GetComponent<PlayerHealth> ();
		health.currentHealth = 50f;
		MenuHeliInfo.I.ChangeVehicleInfo ();
		Assert.Equal ("Menu Heli\n\rHull Armor: 2", Label ("Vehicle Info"));
		// The stars follow current health each frame with boundaries between 67 and 68 and between
		// 34 and 35: 68 gives three stars, 35 to 67 give two, and 34 down to 0 give one.
		foreach (var (hp, stars) in new[] { (68f, "Three Stars"), (67f, "Two Stars"), (35f, "Two Stars"), (34f, "One Star"), (0f, "One Star") }) {
			health.currentHealth = hp;
			EngineHost.Frame ();
			Assert.Equal (stars, Sprite (GameObject.Find ("Hull Stars").transform));
		}
	}

	// ---- The start

	[Fact]
	public void TheStartEarnsCoinsBuysTheSecondCarAndStartsTheArena ()
	{
		// Program.Main runs the named clicks and returns how many were missed, so 0 means every
		// button was found and clicked. The 2000-coin reward minus the 1500-coin second car leaves
		// 500, and Arena then loads.
		int missed = Program.Main (new[] { "Play", "Cars", "Get Cash", "Watch", "Continue", "Next", "Buy", "Select", "Arena" });
		Assert.Equal (0, missed);
		Assert.Equal (500, PlayerPrefs.GetInt (P + "PlayerCoins"));
		Assert.Equal (1, PlayerPrefs.GetInt (P + "OwnedCarIndex1"));
		Assert.Equal (1, PlayerPrefs.GetInt (P + "RealPlayerIndex"));
		Assert.Equal (SceneList.VoxelArena, Scene ());
	}
}
