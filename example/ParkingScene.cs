/*
 * The parking scene as its scene file holds it, on the round GameplayScenes.BuildRound makes:
 * SpeedParkingManager on the SimulatorManager object counts the bumps against the obstacles
 * tagged Death and the coins picked up on the way. Each level holds its parking spot (a trigger
 * box with the particle that turns green while the car is wholly inside; its timer shows on the
 * HUD), the parked cars and the wall tagged Death, and coins between the start and the spot
 * (level n has n + 2 of them, a star each up to three). The game-over canvas holds the
 * next-level button the spot shows once the car is parked; it saves the next level and reloads.
 */
using UnityEngine;
using UnityEngine.UI;

public static class ParkingScene {

	// Where level n's spot lies: straight ahead of the starting position.
	public static Vector3 Spot (int level) {
		return new Vector3 (0f, 0.5f, 20f + 10f * level);
	}

	public static void Build (GameplayScenes.Round round) {
		SpeedParkingManager parking = round.simulator.gameObject.Add<SpeedParkingManager> ();
		parking.useBumps = true;
		parking.maxBumps = 3;
		parking.nextLevelButton = GameplayScenes.Btn ("Next Level", round.gameOver, parking.NextLevel).gameObject;
		parking.nextLevelButton.Add<LevelReset> ();
		parking.nextLevelButton.SetActive (false);

		Text timer = GameplayScenes.Txt ("Parking Timer", round.hud, "");
		for (int i = 0; i < round.levels.Length; i++) {
			Level (round.levels[i], i + 1, timer);
		}
	}

	static void Level (GameObject level, int number, Text timer) {
		Vector3 spot = Spot (number);
		GameObject spotObject = GameplayScenes.Obj ("Parking Spot", level.transform);
		spotObject.transform.position = spot;
		BoxCollider box = spotObject.Add<BoxCollider> ();
		box.size = new Vector3 (4f, 3f, 6f);
		box.isTrigger = true;
		ParkingSpot parkingSpot = spotObject.Add<ParkingSpot> ();
		parkingSpot.timerLimit = 3f;
		parkingSpot.endOnEnterDelayed = true;
		parkingSpot.timerText = timer;
		GameObject particle = GameplayScenes.Obj ("Parking Particle", spotObject.transform);
		parkingSpot.parkingParticle = particle.Add<ParticleSystem> ();
		particle.Add<ParticleSystemRenderer> ();
		parkingSpot.redParticle = Paint ("Parking Red");
		parkingSpot.greenParticle = Paint ("Parking Green");

		Obstacle ("Parked Car Left", level.transform, spot + new Vector3 (-5f, 0f, 0f), new Vector3 (1.8f, 1f, 3f));
		Obstacle ("Parked Car Right", level.transform, spot + new Vector3 (5f, 0f, 0f), new Vector3 (1.8f, 1f, 3f));
		Obstacle ("Wall", level.transform, spot + new Vector3 (0f, 0.5f, 5f), new Vector3 (16f, 2f, 1f));

		for (int i = 0; i < number + 2; i++) {
			Transform coin = GameplayScenes.At ("Coin " + (i + 1), level.transform, new Vector3 (0f, 1f, 6f + 5f * i));
			GameplayScenes.Pickup (coin.gameObject).isCoin = true;
		}
	}

	static void Obstacle (string name, Transform parent, Vector3 position, Vector3 size) {
		Transform obstacle = GameplayScenes.At (name, parent, position);
		obstacle.tag = "Death";
		obstacle.gameObject.Add<BoxCollider> ().size = size;
		obstacle.gameObject.Add<MeshFilter> ();
		obstacle.gameObject.Add<MeshRenderer> ();
	}

	static Material Paint (string name) {
		Material material = new Material (Shader.Find ("Particles/Additive"));
		material.name = name;
		return material;
	}
}
