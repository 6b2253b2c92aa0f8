using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RacingTests
{
	const string P = Vehicles.PrefsPrefix;

	public RacingTests ()
	{
		EngineHost.Reset ();
		EngineHost.RegisterScenes (SceneList.BuildList ());
		GameplayScenes.Register ();
	}

	// The race the menu starts: level 1 with the first car; the scene loads and Play is tapped.
	static RacingManager Load (string scene = SceneList.Race)
	{
		PlayerPrefs.SetString (P + "SelectedLevelGameObjectName", "Level 1");
		PlayerPrefs.SetInt (P + "_OrderLevelNumber", 1);
		EngineHost.LoadScene (scene);
		EngineHost.Frame ();
		EngineHost.Click (GameObject.Find ("Play").GetComponent<Button> ());
		return RacingManager.Instance;
	}

	static string Label (string name)
	{
		return GameObject.Find (name).GetComponent<Text> ().text;
	}

	// Moves the player's car onto the circuit's waypoints in turn.
	static void Drive (params int[] waypoints)
	{
		foreach (int i in waypoints) {
			GameManager.I.playerObject.transform.position = RaceScene.Waypoints[i];
			EngineHost.RunSeconds (0.4f);
		}
	}

	[Fact]
	public void RaceIsDrivenRoundItsLapsAndEndsWithStarsAndCash ()
	{
		RacingManager race = Load ();
		Assert.Equal (3, race.totalLaps);
		Assert.Equal (3, Object.FindObjectsOfType<SAICSmartAICar> ().Count (ai => ai.useCircuit && ai.circuit != null));
		Assert.Equal (new[] { "#1", "#2", "#3", "#4" }, race.activeLabels.Select (l => l.numLabel.text));
		Transform circuit = race.racingWaypoints;
		Assert.Equal (new[] { true, false, false, false }, circuit.Cast<Transform> ().Select (wp => wp.gameObject.activeSelf));
		Assert.Equal (5, circuit.GetChild (1).childCount);

		// The orbit camera shows the car through the start delay, then the race starts at the start line.
		Assert.False (GameManager.I.inGame);
		Assert.True (GameManager.I.vcc.GetComponent<OrbitCamera> ().enabled);
		EngineHost.RunSeconds (5.2f);
		Assert.True (GameManager.I.inGame);
		Assert.Equal ("Lap: 1/3", Label ("Lap Label"));
		Assert.Equal ("Pos: 1/4", Label ("Position Label"));
		Assert.True (circuit.GetChild (1).gameObject.activeSelf);

		Drive (1, 2, 3, 0);
		Assert.Equal ("Lap: 2/3", Label ("Lap Label"));
		EngineHost.RunSeconds (12f);
		Assert.Equal ("Lap Time: 00:12", Label ("Lap Time Label"));
		Drive (1, 2, 3, 0, 1, 2, 3, 0);
		Assert.True (race.player.finishedRace);
		Assert.True (GameManager.I.vcc.GetComponent<OrbitCamera> ().enabled);

		EngineHost.RunSeconds (5.5f);
		Assert.False (GameManager.I.inGame);
		Assert.Equal ("Player", race.activeLabels[0].nameLabel.text);
		Assert.Equal (Color.green, race.activeLabels[0].nameLabel.color);
		Assert.Equal (3, PlayerPrefs.GetInt (P + "_starsForLevel_1"));
		Assert.Equal (3, PlayerPrefs.GetInt (P + "_totalGameStars"));
		Assert.Equal (500, PlayerPrefs.GetInt (P + "PlayerCoins"));
	}
}
