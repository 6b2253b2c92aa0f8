using System.Collections.Generic;
using EVP;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class HelicopterCameraHudTests
{
	public HelicopterCameraHudTests ()
	{
		EngineHost.Reset ();
	}

	static GameObject Obj (string name, Transform parent = null)
	{
		GameObject go = new GameObject (name);
		if (parent != null) {
			go.transform.SetParent (parent, false);
		}
		return go;
	}

	// ---- 24. Helicopter

	class Chopper
	{
		public Helicopter heli;
		public Rigidbody rb;
		public Collider fire;
		public AudioSource fireSound;
		public WheelCollider wheel;
		public Transform sledge;
	}

	// The helicopter as its prefab holds it: body, rotors, engine sound, the engine-fire trigger
	// and the landing sledge with its wheel colliders.
	static Chopper BuildChopper (bool engineOn)
	{
		Chopper c = new Chopper ();
		EngineHost.Build (() => {
			GameObject root = Obj ("Helicopter");
			root.transform.position = new Vector3 (0f, 10f, 0f);
			c.rb = root.Add<Rigidbody> ();
			c.heli = root.Add<Helicopter> ();
			c.heli.rb = c.rb;
			c.heli.audSource = root.Add<AudioSource> ();
			c.heli.mainRotor = Obj ("Main Rotor", root.transform).transform;
			c.heli.tailRotor = Obj ("Tail Rotor", root.transform).transform;
			c.heli.engineConfiguration.engineOn = engineOn;

			GameObject fire = Obj ("Engine Fire", root.transform);
			c.fire = fire.Add<SphereCollider> ();
			c.fire.isTrigger = true;
			SendBreakeMenssage breaker = fire.Add<SendBreakeMenssage> ();
			breaker.helicopterScript = c.heli;
			breaker.audSource = c.fireSound = fire.Add<AudioSource> ();

			GameObject sledgeRig = Obj ("Sledge Rig", root.transform);
			ChopperSledge sledge = sledgeRig.Add<ChopperSledge> ();
			c.wheel = Obj ("Wheel", sledgeRig.transform).Add<WheelCollider> ();
			c.wheel.radius = 0.5f;
			c.wheel.suspensionDistance = 0.2f;
			Obj ("Wheel Back", sledgeRig.transform).Add<WheelCollider> ();
			sledge.col = c.wheel;
			sledge.sledge = c.sledge = Obj ("Sledge", root.transform).transform;
		});
		return c;
	}

	[Fact]
	public void HelicopterFliesAndBreaksWhenTheEngineFireIsHit ()
	{
		Chopper c = BuildChopper (true);
		EngineHost.RunSeconds (6f);
		Assert.InRange (c.heli.engineConfiguration.enginePower, 0.999f, 1.001f);
		Assert.NotEqual (Quaternion.identity, c.heli.mainRotor.localRotation);
		Assert.NotEqual (Quaternion.identity, c.heli.tailRotor.localRotation);
		Assert.True (c.heli.audSource.isPlaying);
		Assert.Equal (c.heli.engineConfiguration.enginePower, c.heli.audSource.volume);
		Assert.Equal (c.heli.engineConfiguration.enginePower, c.heli.audSource.pitch);

		// The sledge hangs at full suspension reach below the wheel (nothing under it) and the
		// wheels are braked.
		Assert.Equal (9.8f, c.sledge.position.y, 3);
		foreach (WheelCollider w in c.heli.GetComponentsInChildren<WheelCollider> ()) {
			Assert.Equal (100f, w.brakeTorque);
		}

		// Pitch forward tilts the nose down; turning right turns the heading.
		EngineHost.SetAxis ("Pitch", 1f);
		EngineHost.SetAxis ("Horizontal", 1f);
		EngineHost.RunFrames (10);
		EngineHost.SetAxis ("Pitch", 0f);
		EngineHost.SetAxis ("Horizontal", 0f);
		Assert.InRange (c.heli.transform.eulerAngles.x, 1f, 89f);
		Assert.InRange (c.heli.transform.eulerAngles.y, 1f, 90f);

		// A bullet in the engine fire breaks the helicopter.
		GameObject bullet = Obj ("Bullet");
		EngineHost.Trigger (c.fire, bullet.Add<SphereCollider> ());
		EngineHost.Frame ();
		Assert.False (c.heli.engineConfiguration.engineOn);
		Assert.Equal (0f, c.heli.engineConfiguration.enginePower);
		Assert.True (c.fireSound.isPlaying);
		Assert.False (c.heli.audSource.isPlaying);
	}

	[Fact]
	public void HelicopterPowerKeepsItsLimitsAndFixedUpdateStabilises ()
	{
		Chopper c = BuildChopper (true);
		Helicopter.EngineConfiguration engine = c.heli.engineConfiguration;
		EngineHost.RunSeconds (2.5f);
		Assert.InRange (engine.enginePower, 0.45f, 0.55f);
		EngineHost.RunSeconds (10f);
		Assert.Equal (1f, engine.enginePower);

		// Throttle up climbs to 1.25 and no further; the climb is capped at maxUpVelocity.
		EngineHost.SetAxis ("Vertical", 1f);
		EngineHost.RunSeconds (2f);
		Assert.Equal (1.25f, engine.enginePower);
		Assert.Equal (3f, c.rb.velocity.y, 3);
		// Released, back to 1; throttle down sinks to 0.8 and holds there.
		EngineHost.SetAxis ("Vertical", 0f);
		EngineHost.RunSeconds (2f);
		Assert.Equal (1f, engine.enginePower);
		EngineHost.SetAxis ("Vertical", -1f);
		EngineHost.RunSeconds (2f);
		Assert.Equal (0.8f, engine.enginePower);
		EngineHost.SetAxis ("Vertical", 0f);

		// The horizontal speed is capped at maxVelocity, and a fall is slowed.
		c.rb.velocity = new Vector3 (50f, -5f, -50f);
		EngineHost.Frame ();
		Assert.Equal (30f, c.rb.velocity.x, 3);
		Assert.Equal (-30f, c.rb.velocity.z, 3);
		Assert.InRange (c.rb.velocity.y, -4.9f, -4.5f);

		// Off, the power runs down to 0 and nothing holds the helicopter up.
		engine.engineOn = false;
		EngineHost.RunSeconds (6f);
		Assert.Equal (0f, engine.enginePower);
		Assert.False (c.heli.audSource.isPlaying);
		c.rb.velocity = new Vector3 (50f, -5f, 0f);
		EngineHost.Frame ();
		Assert.Equal (new Vector3 (50f, -5f, 0f), c.rb.velocity);
	}
}
