/*
 * Exercises the voxel editor scene that edits a saved vehicle's voxel volume. Each test loads the
 * editor for a saved vehicle index, then presses buttons by name with MainMenuTests.Click. Touches
 * are simulated by holding the mouse at the screen centre. The tests check the edited frame, the
 * button states, and the hex strings kept in PlayerPrefs. Helpers count coloured voxels and find
 * the first solid voxel on the centre ray, so edits can be checked at an exact position.
 */
using System.Linq;
using EVP;
using PicaVoxel;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static MainMenuTests;

public class VoxelEditorTests
{
	/// <summary>
	/// Half of a 1920 × 1080 screen.
	/// </summary>
	static readonly Vector3 screenCentre = new Vector3 (960f, 540f, 0f);

	public VoxelEditorTests ()
	{
		// The scene list is registered in Load, not here, so that a test can pass its own builder
		// for the editor scene.
		EngineHost.Reset ();
	}

	// Loads the editor scene (build index 1) as the menu does, for the saved vehicle index (none
	// when negative), and runs its first frame.
	static VoxelEditorManager Load (int index, System.Action build = null)
	{
		EngineHost.RegisterScenes (SceneList.BuildList ());
		EngineHost.RegisterScene (SceneList.VoxelEditor, build ?? VoxelEditorScene.Build);
		// A negative index leaves editingVehicleIndex unset, so the scene falls back to its own
		// choice.
		if (index >= 0) {
			PlayerPrefs.SetInt ("editingVehicleIndex", index);
		}
		EngineHost.LoadScene (1);
		EngineHost.Frame ();
		return Object.FindObjectOfType<VoxelEditorManager> ();
	}

	// A finger held on the middle of the screen for that long, then lifted.
	static void Touch (float seconds)
	{
		EngineHost.SetMousePosition (screenCentre);
		// Button 0 stays down for the whole run, so the editor sees one long hold rather than a
		// series of taps.
		EngineHost.SetMouseButton (0, true);
		EngineHost.RunSeconds (seconds);
		EngineHost.SetMouseButton (0, false);
		EngineHost.Frame ();
	}

	static int Count (Frame frame, Color color)
	{
		return frame.Voxels.Count (v => v.Active && v.Color == color);
	}

	static Ray CentreRay (VoxelEditorManager vem)
	{
		return vem.mainCam.ScreenPointToRay (screenCentre);
	}

	// The first active voxel's position along the ray.
	static Vector3 FirstActive (Volume volume, Ray ray)
	{
		// Steps 0.01 units along the ray for up to 50 units. It returns the point one step past
		// the first solid voxel, inside it, and throws if the ray meets none.
		for (float f = 0f; f < 50f; f += 0.01f) {
			Voxel? v = volume.GetVoxelAtWorldPosition (ray.GetPoint (f));
			if (v != null && v.Value.Active) {
				return ray.GetPoint (f + 0.01f);
			}
		}
		throw new System.InvalidOperationException ("no voxel on the ray");
	}

	// ---- 14. The voxel editor

	[Fact]
	public void TouchEditLandsInVolumeAndIsSavedOnBack ()
	{
		VoxelEditorManager vem = Load (1);
		// The vehicle at saved index 1 is spawned as a clone, and its frame, compressed and
		// hex-encoded, matches the original data saved at load.
		Assert.Equal ("Voxel Muscle(Clone)", vem.editingObject.name);
		Frame frame = vem.eoFrame;
		string original = PlayerPrefs.GetString ("originalVoxelDataHex_1");
		Assert.Equal (vem.ByteArrayToHex (frame.ToCompressedByteArray ()), original);

		// From the default mode, two presses reach Paint. Red is then chosen, and Tap Orbit turns
		// tapping on.
		Click ("Click Action");
		Click ("Click Action");
		Click ("Red");
		Click ("Tap Orbit");
		Touch (0.1f);

		Assert.Equal (1, Count (frame, Color.red));
		// Painting changes only a colour: the volume stays full, with every cell of X × Y × Z
		// active.
		Assert.Equal (frame.XSize * frame.YSize * frame.ZSize, frame.CountVoxels ());

		Click ("Back");
		// Back is expected to save the frame under savedVoxelDataHex_1 and return to the main menu
		// within 0.5 seconds.
		EngineHost.RunSeconds (0.5f);
		Assert.Equal (SceneList.MainMenu, SceneManager.GetActiveScene ().name);
		string saved = PlayerPrefs.GetString ("savedVoxelDataHex_1");
		Assert.Equal (vem.ByteArrayToHex (frame.ToCompressedByteArray ()), saved);
		Assert.NotEqual (original, saved);
	}

	[Fact]
	public void AwakePreparesTheVehicleForEditing ()
	{
		PlayerPrefs.SetString ("originalVoxelDataHex_0", "AB");
		VoxelEditorManager vem = Load (-1);
		GameObject car = vem.editingObject;

		// No saved index: the scene's override (0); the original data is kept from the first visit.
		Assert.Equal ("Blocky Coupe(Clone)", car.name);
		Assert.Equal ("AB", PlayerPrefs.GetString ("originalVoxelDataHex_0"));
		Assert.Equal (vem.spawnPoint.position, car.transform.position);
		// The spawned car is frozen for editing: every script is disabled, the body is kinematic
		// and the wheel meshes are hidden.
		Assert.All (car.GetComponents<MonoBehaviour> (), m => Assert.False (m.enabled));
		Assert.True (car.GetComponent<Rigidbody> ().isKinematic);
		Assert.All (car.GetComponent<VehicleController> ().wheels, w => Assert.False (w.wheelTransform.GetComponent<MeshRenderer> ().enabled));
		Assert.Same (car.GetComponentInChildren<Volume> (), vem.eoVolume);
		Assert.Same (vem.eoVolume, vem.vca.voxelVolumeToEdit);
		Assert.Same (car.transform.FindChild ("BosstDummy"), vem.orbitCam.Target);
		// The orbit camera starts 6 units from its target, checked to 3 decimal places.
		Assert.Equal (6f, Vector3.Distance (vem.mainCam.transform.position, vem.orbitCam.Target.position), 3);
	}

	[Fact]
	public void ClickActionsRemoveAddAndPaintTheVoxelTheRayMeets ()
	{
		VoxelEditorManager vem = Load (0);
		VoxelClickActions vca = vem.vca;
		Volume volume = vem.eoVolume;
		Frame frame = vem.eoFrame;
		int full = frame.CountVoxels ();
		Ray ray = CentreRay (vem);
		Vector3 front = FirstActive (volume, ray);
		// FindVoxelVector should land within 0.06 of the brute-force hit, about one step of the
		// ray search.
		Assert.True (Vector3.Distance (front, vca.FindVoxelVector (ray)) < 0.06f);

		// In front of the outermost voxel is outside the volume: nothing is added.
		vca.activeVoxelColor = Color.red;
		// Mode 0 adds in front of the voxel hit, which here lies outside the volume.
		vca.AddVoxelToPosition (ray, 0);
		Assert.Equal (full, frame.CountVoxels ());

		// Mode 1 removes the voxel the ray hits. Mode 0 then fills the gap in front of the next
		// voxel, restoring the count in red.
		vca.AddVoxelToPosition (ray, 1);
		Assert.Equal (full - 1, frame.CountVoxels ());
		Assert.False (volume.GetVoxelAtWorldPosition (front).Value.Active);

		vca.AddVoxelToPosition (ray, 0);
		Assert.Equal (full, frame.CountVoxels ());
		Assert.Equal (Color.red, volume.GetVoxelAtWorldPosition (front).Value.Color);

		vca.activeVoxelColor = Color.green;
		// Mode 2 recolours the voxel hit without changing the count.
		vca.AddVoxelToPosition (ray, 2);
		Assert.Equal (Color.green, volume.GetVoxelAtWorldPosition (front).Value.Color);
		Assert.Equal (1, Count (frame, Color.green));

		// A line through the volume paints every voxel along it, here the front row.
		vca.activeVoxelColor = Color.black;
		// The line spans 12 units along x through the front voxel. It paints exactly XSize voxels
		// and adds none.
		vca.FindVoxelLine (front - Vector3.right * 6f, front + Vector3.right * 6f);
		Assert.Equal (frame.XSize, Count (frame, Color.black));
		Assert.Equal (full, frame.CountVoxels ());
	}

	[Fact]
	public void HeldFingerEditsOncePerTapDelayOnlyWhileTappingIsOn ()
	{
		VoxelEditorManager vem = Load (0);
		LeanTapActions lta = vem.lta;
		Frame frame = vem.eoFrame;
		int full = frame.CountVoxels ();
		// One press switches the mode to Remove.
		Click ("Click Action");

		// With tapping off, a held finger changes nothing.
		Touch (0.3f);
		Assert.Equal (full, frame.CountVoxels ());

		// Turning tapping on blocks taps for more than 0.3 seconds and frees them again by 0.36.
		lta.SetTapBool (true);
		EngineHost.RunSeconds (0.3f);
		Assert.False (lta.canTap);
		EngineHost.RunSeconds (0.06f);
		Assert.True (lta.canTap);

		// A one-second hold is expected to remove exactly two voxels.
		Touch (1f);
		Assert.Equal (full - 2, frame.CountVoxels ());

		// Tap Orbit toggles three things together: tapping, the orbit camera and the touch area.
		Click ("Tap Orbit");
		Assert.False (lta.canTap);
		Assert.False (vem.orbitCam.enabled);
		Assert.False (lta.touchArea.enabled);
		Click ("Tap Orbit");
		Assert.True (lta.canTap && vem.orbitCam.enabled && lta.touchArea.enabled);
	}

	[Fact]
	public void ButtonsCycleClickActionSetColourAndToggle ()
	{
		VoxelEditorManager vem = Load (0);
		var cycle = new[] {
			(VoxelEditorManager.ClickAction.Remove, vem.removeColor, vem.removeSprite),
			(VoxelEditorManager.ClickAction.Paint, vem.paintColor, vem.paintSprite),
			(VoxelEditorManager.ClickAction.Add, vem.addColor, vem.addSprite),
		};
		// Each press moves to the next mode, in the order Remove, Paint, Add. The button's colour
		// and sprite follow the mode.
		foreach (var (action, color, sprite) in cycle) {
			Click ("Click Action");
			Assert.Equal (action, vem.activeClickAction);
			Assert.Equal (color, vem.toggleModeButton.colors.normalColor);
			Assert.Same (sprite, vem.toggleModeSprite.sprite);
		}

		Click ("Red");
		Assert.Equal (Color.red, vem.vca.activeVoxelColor);

		// A hidden arrow is shown by the button taking removeColor.
		Click ("Arrow");
		Assert.False (vem.directionArrow.activeSelf);
		Assert.Equal (vem.removeColor, vem.arrowToggleButton.colors.normalColor);
		Click ("Arrow");
		Assert.True (vem.directionArrow.activeSelf);

		Wheel[] wheels = vem.editingObject.GetComponent<VehicleController> ().wheels;
		Click ("Wheels");
		Assert.All (wheels, w => Assert.True (w.wheelTransform.GetComponent<MeshRenderer> ().enabled));
		Click ("Wheels");
		Assert.All (wheels, w => Assert.False (w.wheelTransform.GetComponent<MeshRenderer> ().enabled));

		Transform dummy = vem.orbitCam.Target;
		// Camera Target cycles through the four wheels and then back to the body dummy.
		for (int i = 0; i < 4; i++) {
			Click ("Camera Target");
			Assert.Same (wheels[i].wheelTransform, vem.orbitCam.Target);
		}
		Click ("Camera Target");
		Assert.Same (dummy, vem.orbitCam.Target);
	}

	[Fact]
	public void TankModeTogglesTheTurret ()
	{
		// The custom builder turns on tank mode and gives vehicle 5 a child tagged Turret. It also
		// doubles its wheel list to eight.
		VoxelEditorManager vem = Load (5, () => {
			VoxelEditorScene.Build ();
			Object.FindObjectOfType<VoxelEditorManager> ().tankMode = true;
			GameObject turret = EngineHost.Prefab ("Turret");
			turret.tag = "Turret";
			turret.transform.SetParent (PlayersList.Instance.player[5].prefab.transform);
			// Tracks: eight wheels.
			VehicleController tracks = PlayersList.Instance.player[5].prefab.GetComponent<VehicleController> ();
			tracks.wheels = tracks.wheels.Concat (tracks.wheels).ToArray ();
		});
		Assert.Same (vem.editingObject.transform.FindChild ("Turret").gameObject, vem.turretObject);
		// With eight wheels the camera still starts on the body dummy.
		Assert.Same (vem.editingObject.transform.FindChild ("BosstDummy"), vem.orbitCam.Target);

		// The turret button shows for indexes of 100 and more (ToggleButtonsTankMode); the list has fewer.
		vem.ToggleTurret ();
		Assert.False (vem.turretObject.activeSelf);
		// A hidden turret is shown by the button taking removeColor.
		Assert.Equal (vem.removeColor, vem.turretToggleButton.colors.normalColor);
		vem.ToggleTurret ();
		Assert.True (vem.turretObject.activeSelf);
	}

	[Theory]
	[InlineData (99, true)]
	[InlineData (100, false)]
	public void ToggleButtonsShowWheelsOrTurretByIndex (int index, bool wheels)
	{
		PlayerPrefs.SetInt ("editingVehicleIndex", index);
		ToggleButtonsTankMode buttons = null;
		EngineHost.Build (() => {
			buttons = new GameObject ("Canvas").Add<ToggleButtonsTankMode> ();
			buttons.toggleWheelsButton = new GameObject ("Wheels");
			buttons.toggleTurretButton = new GameObject ("Turret");
			buttons.infoText = new GameObject ("Toggle Info").AddComponent<Text> ();
		});
		EngineHost.Frame ();
		// Indexes up to 99 show the wheels button; from 100 on the turret button is shown instead,
		// and the info text changes to match.
		Assert.Equal (wheels, buttons.toggleWheelsButton.activeSelf);
		Assert.Equal (!wheels, buttons.toggleTurretButton.activeSelf);
		Assert.Equal (wheels ? "Toggle Wheels Display" : "Toggle Turret Display", buttons.infoText.text);
	}

	[Theory]
	[InlineData (-1, true)]
	[InlineData (0, false)]
	[InlineData (1, true)]
	public void MusicFollowsMusicVolume (int musicVolume, bool playing)
	{
		// A negative value leaves MusicVolume unset. The editor then plays music and writes the
		// default of 1.
		if (musicVolume >= 0) {
			PlayerPrefs.SetInt (Vehicles.PrefsPrefix + "MusicVolume", musicVolume);
		}
		Load (0);
		Assert.Equal (playing, Object.FindObjectOfType<VoxelEditorMenuHandler> ().musicSource.enabled);
		Assert.Equal (musicVolume < 0 ? 1 : musicVolume, PlayerPrefs.GetInt (Vehicles.PrefsPrefix + "MusicVolume"));
	}

	[Fact]
	public void AutosaveEveryTenSecondsAndReloadRestoresTheOriginal ()
	{
		VoxelEditorManager vem = Load (2);
		string original = PlayerPrefs.GetString ("originalVoxelDataHex_2");
		// Removes one voxel so that the autosave differs from the original.
		vem.vca.AddVoxelToPosition (CentreRay (vem), 1);

		// Nothing is saved by 9.9 seconds. The save comes at 10 seconds and matches the current
		// frame.
		EngineHost.RunSeconds (9.9f);
		Assert.False (PlayerPrefs.HasKey ("savedVoxelDataHex_2"));
		EngineHost.RunSeconds (0.1f);
		Assert.Equal (vem.ByteArrayToHex (vem.eoFrame.ToCompressedByteArray ()), PlayerPrefs.GetString ("savedVoxelDataHex_2"));

		Click ("Reload");
		EngineHost.Frame ();
		VoxelEditorManager reloaded = Object.FindObjectOfType<VoxelEditorManager> ();
		// Unity's overloaded == treats the destroyed manager as null, which shows the scene was
		// reloaded.
		Assert.True (vem == null);
		Assert.Equal (SceneList.VoxelEditor, SceneManager.GetActiveScene ().name);
		// Reload clears the saved edit and keeps the original. The new editor's frame matches the
		// original.
		Assert.False (PlayerPrefs.HasKey ("savedVoxelDataHex_2"));
		Assert.Equal (original, PlayerPrefs.GetString ("originalVoxelDataHex_2"));
		Assert.Equal (original, reloaded.ByteArrayToHex (reloaded.eoFrame.ToCompressedByteArray ()));
	}

	[Theory]
	[InlineData (50, 1)]
	[InlineData (40000, 4)]
	public void SaveAndLoadByteArrayRoundTrips (int length, int pieces)
	{
		SaveAndLoadByteArray store = null;
		EngineHost.Build (() => store = new GameObject ("Store").Add<SaveAndLoadByteArray> ());
		// The bytes follow i × 7 and wrap past 255, so every byte value can occur.
		byte[] bytes = Enumerable.Range (0, length).Select (i => (byte)(i * 7)).ToArray ();

		store.SaveByte (bytes, "data");
		// The bytes are saved in pieces: 50 bytes fit in one, 40000 need four. The count is kept
		// under the key plus "size".
		Assert.Equal (pieces, PlayerPrefs.GetInt ("datasize"));
		Assert.Equal (bytes, store.LoadBytes ("data"));

		string hex = store.ByteArrayToHex (bytes);
		// Hex uses two uppercase digits per byte, with leading zeros kept, as "A1FF00" shows.
		Assert.Equal (length * 2, hex.Length);
		Assert.Equal (bytes, store.StringToByteArray (hex));
		Assert.Equal ("A1FF00", store.ByteArrayToHex (new byte[] { 0xA1, 0xFF, 0x00 }));
	}
}
