/*
 * Runs the parking mode through an engine host that loads scenes, steps frames and fakes clicks,
 * triggers and collisions. xUnit builds a new instance for each test, so the constructor prepares
 * the host before every test. Load writes the level choice to PlayerPrefs, loads the parking
 * scene, taps Play and caches the player car and the parking spot. The helpers then drive the
 * round. CollectCoins and Park send trigger events against the car's Chasis collider, and Bump
 * reports collisions. The tests check manager state, UI labels and saved prefs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ParkingTests
{
	/// <summary>
	/// Every PlayerPrefs key is built on this prefix, so the tests read and write the same keys as
	/// the game.
	/// </summary>
	const string P = Vehicles.PrefsPrefix;
	GameObject car;
	ParkingSpot spot;

	public ParkingTests ()
	{
		EngineHost.Reset ();
		// Scenes must be registered here before Load can load the parking scene.
		EngineHost.RegisterScenes (SceneList.BuildList ());
		GameplayScenes.Register ();
	}

	// The parking level the menu starts with the first car: the scene loads and Play is tapped.
	SpeedParkingManager Load (int level)
	{
		// These three keys are stored before LoadScene, so they are already in place when the
		// scene's code runs.
		PlayerPrefs.SetString (P + "SelectedLevelGameObjectName", "Level " + level);
		PlayerPrefs.SetInt (P + "_OrderLevelNumber", level);
		PlayerPrefs.SetInt (P + "SelectedGameType", (int)ModeSettings.Type.Car);
		EngineHost.LoadScene (SceneList.Parking);
		// One frame lets the scene start up before the Play button is looked up and clicked.
		EngineHost.Frame ();
		EngineHost.Click (GameObject.Find ("Play").GetComponent<Button> ());
		// The car and spot are read only after Play, once GameManager holds the player object.
		car = GameManager.I.playerObject;
		spot = Object.FindObjectOfType<ParkingSpot> ();
		return SpeedParkingManager.Instance;
	}

	Collider Chasis {
		get { return car.transform.Find ("Chasis").GetComponent<Collider> (); }
	}

	// Picks up the level's coins on the way.
	void CollectCoins ()
	{
		Transform level = SimulatorManager.I.currentActiveLevel.transform;
		// ToArray fixes the list of coins before the first trigger fires.
		foreach (Transform coin in level.Cast<Transform> ().Where (t => t.name.StartsWith ("Coin ")).ToArray ()) {
			EngineHost.Trigger (coin.GetComponent<Collider> (), Chasis);
		}
		EngineHost.Frame ();
	}

	// The car stands at offset from the spot's centre for that much game time.
	void Park (float seconds, float offset = 0f)
	{
		car.transform.position = spot.transform.position + new Vector3 (offset, 0f, 0f);
		// Each pass sends one TriggerStay and then steps a frame. Subtracting 0.001 keeps float
		// rounding from adding an extra frame. Park(0.5f) lowers a 3-second timer to about 2.5.
		for (float end = Time.time + seconds - 0.001f; Time.time < end;) {
			EngineHost.TriggerStay (spot.GetComponent<Collider> (), Chasis);
			EngineHost.Frame ();
		}
	}

	Material Particle ()
	{
		return spot.parkingParticle.GetComponent<ParticleSystemRenderer> ().sharedMaterial;
	}

	string Label (string name)
	{
		return GameObject.Find (name).GetComponent<Text> ().text;
	}

	void Bump (GameObject obstacle)
	{
		EngineHost.Collide (car, obstacle, obstacle.transform.position);
		EngineHost.RunSeconds (0.1f);
	}

	// ---- 20. Parking

	[Fact]
	public void ParkingRoundIsWonByStayingInTheSpot ()
	{
		SpeedParkingManager parking = Load (2);
		Assert.Equal (2, parking.levelNumber);
		Assert.Equal (ParkingScene.Spot (2), spot.transform.position);
		CollectCoins ();
		Assert.Equal (4, parking.coinsCollected);

		Park (1f);
		Assert.Same (spot.greenParticle, Particle ());
		Assert.True (spot.timerText.gameObject.activeInHierarchy);
		// After 1 second inside, the 3-second timer shows "2".
		Assert.Equal ("2", spot.timerText.text);
		Assert.True (GameManager.I.inGame);
		// The round ends after just over two seconds inside in total: 1 + 1.05 here, and 1.9 +
		// 0.15 in the next test.
		Park (1.05f);
		Assert.False (GameManager.I.inGame);
		Assert.Equal (2, PlayerPrefs.GetInt (P + "_UnlockedLevelCount"));
		Assert.True (parking.nextLevelButton.activeSelf);

		// Four coins make three stars, and pay four.
		EngineHost.RunSeconds (4f);
		Assert.Equal ("Congratulations!", Label ("Best Round"));
		Assert.Equal ("Next level unlocked!", Label ("High Score Alert"));
		Assert.Equal (3, PlayerPrefs.GetInt (P + "_starsForLevel_2"));
		Assert.Equal (3, PlayerPrefs.GetInt (P + "_totalGameStars"));
		Assert.Equal (4, PlayerPrefs.GetInt (P + "PlayerCoins"));

		// Next Level starts the round on level 3.
		EngineHost.Click (parking.nextLevelButton.GetComponent<Button> ());
		EngineHost.RunSeconds (0.1f);
		Assert.Equal (3, SpeedParkingManager.Instance.levelNumber);
		Assert.Equal ("Level 3", SimulatorManager.I.currentLevelName);
	}

	[Fact]
	public void SpotCountsOnlyWhollyInsideResetsOnLeavingAndEndsOnce ()
	{
		// Unlocking 5 levels first means a win on level 1 is below the count, which must stay 5.
		PlayerPrefs.SetInt (P + "_UnlockedLevelCount", 5);
		SpeedParkingManager parking = Load (1);

		// Half outside the spot nothing counts.
		Park (0.5f, 1.5f);
		Assert.False (spot.playerInBounds);
		Assert.Same (spot.redParticle, Particle ());
		Assert.Equal (3f, spot.timer);
		Assert.False (spot.timerText.gameObject.activeSelf);

		Park (0.5f);
		Assert.InRange (spot.timer, 2.45f, 2.55f);
		// Leaving resets the timer to the full 3 and hides its text.
		EngineHost.TriggerExit (spot.GetComponent<Collider> (), Chasis);
		EngineHost.Frame ();
		Assert.Equal (3f, spot.timer);
		Assert.False (spot.timerText.gameObject.activeSelf);
		Assert.Same (spot.redParticle, Particle ());

		// Two more seconds inside end the round; a lower level leaves the unlocked count alone.
		Park (1.9f);
		Assert.True (GameManager.I.inGame);
		Park (0.15f);
		Assert.False (GameManager.I.inGame);
		Assert.Equal (5, PlayerPrefs.GetInt (P + "_UnlockedLevelCount"));
		Assert.True (parking.nextLevelButton.activeSelf);
		// The button is hidden and the car parks again, so the round is seen not to end a second
		// time.
		parking.nextLevelButton.SetActive (false);
		Park (1f);
		Assert.False (parking.nextLevelButton.activeSelf);
		Assert.Equal (1f, spot.timer);
	}

	[Fact]
	public void BumpsPastTheLimitEndTheRoundByBumps ()
	{
		SpeedParkingManager parking = Load (1);
		CollectCoins ();
		GameObject wall = GameObject.Find ("Wall");

		// Bumps count against Death-tagged things only, one per hit however many contacts it has.
		EngineHost.Collide (car, wall, wall.transform.position);
		Bump (wall);
		Assert.Equal (1, parking.bumps);
		Bump (GameObject.Find ("Ground"));
		Bump (GameObject.Find ("Parked Car Left"));
		Bump (wall);
		// Three counted bumps keep the round going; the fourth ends it.
		Assert.Equal (3, parking.bumps);
		Assert.True (GameManager.I.inGame);
		Bump (wall);
		Assert.True (parking.endByBumps);
		Assert.False (GameManager.I.inGame);

		// No stars and no pay for the coins.
		EngineHost.RunSeconds (4f);
		Assert.Equal ("Too many bumps :/", Label ("Best Round"));
		Assert.Equal ("Please try again...", Label ("High Score Alert"));
		// A loss by bumps writes no stars key for the level at all.
		Assert.False (PlayerPrefs.HasKey (P + "_starsForLevel_1"));
		Assert.Equal (0, PlayerPrefs.GetInt (P + "PlayerCoins"));
		Assert.False (parking.nextLevelButton.activeSelf);
	}

	// Level 3 has five coins: at most three stars, and only those above the saved ones are added.
	[Theory]
	[InlineData (1, 4, 3, 6)]
	[InlineData (3, 5, 3, 5)]
	public void StarsAreCappedAtThreeAndCountOnlyAboveTheSavedOnes (int savedStars, int savedTotal, int stars, int total)
	{
		// Trace for the first row: 5 coins give 3 stars, and 3 - 1 = 2 are added to 4, making 6.
		// With 3 saved, nothing is added and the total stays 5.
		PlayerPrefs.SetInt (P + "_starsForLevel_3", savedStars);
		PlayerPrefs.SetInt (P + "_totalGameStars", savedTotal);
		PlayerPrefs.SetInt (P + "PlayerCoins", 100);
		Load (3);
		CollectCoins ();
		Park (2.1f);
		EngineHost.RunSeconds (1f);
		Assert.Equal (stars, PlayerPrefs.GetInt (P + "_starsForLevel_3"));
		Assert.Equal (total, PlayerPrefs.GetInt (P + "_totalGameStars"));
		// All five coins are paid whatever the stars: 100 + 5 = 105.
		Assert.Equal (105, PlayerPrefs.GetInt (P + "PlayerCoins"));
		Assert.Equal (3, PlayerPrefs.GetInt (P + "_UnlockedLevelCount"));
	}
}
