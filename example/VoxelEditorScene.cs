/*
 * The voxel editor scene (build index 1), built as its scene file holds it: PlayersList, the spawn
 * point where VoxelEditorManager places the vehicle being edited, the main camera with the orbit
 * camera, the touch input (LeanTouch) that LeanTapActions turns into VoxelClickActions edits, the
 * direction arrow, the music with VoxelEditorMenuHandler, and the editor canvas: the click-action
 * toggle with its icon, the colour palette, the arrow, wheels, turret and camera-target toggles
 * (ToggleButtonsTankMode shows the wheels or the turret one), the tap/orbit switch with the orbit
 * touch pad, reload and back. Buttons call the game's methods as their On Click lists do. Missing
 * art is a blank placeholder.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Lean;
using static GameplayScenes;

public static class VoxelEditorScene {

	// The palette's buttons and the colours they set, as SetActiveColor reads them.
	static readonly string[] colorNames = { "White", "Black", "Red", "Green", "Blue", "Yellow" };
	static readonly string[] colorValues = { "255,255,255", "0,0,0", "255,0,0", "0,255,0", "0,0,255", "255,255,0" };

	public static void Build () {
		Vehicles.CreatePlayersList ();
		Obj ("EventSystem", null).AddComponent<EventSystem> ();

		Transform spawnPoint = Obj ("Spawn Point", null).transform;
		GameObject arrow = Obj ("Direction Arrow", null);
		arrow.transform.position = spawnPoint.position + new Vector3 (0f, 0f, 2.5f);
		arrow.AddComponent<MeshRenderer> ();

		// The camera looks along +z; the orbit camera keeps it Distance behind its target.
		GameObject cam = Obj ("Main Camera", null);
		cam.tag = "MainCamera";
		cam.transform.position = spawnPoint.position + new Vector3 (0f, 0f, -6f);
		Camera mainCam = cam.AddComponent<Camera> ();
		bl_CameraOrbit orbitCam = cam.Add<bl_CameraOrbit> ();

		Obj ("LeanTouch", null).Add<LeanTouch> ();

		AudioSource music = Obj ("Music", null).AddComponent<AudioSource> ();
		music.loop = true;
		music.gameObject.Add<VoxelEditorMenuHandler> ().musicSource = music;

		// The editor's managers
		GameObject editor = Obj ("Voxel Editor Manager", null);
		VoxelEditorManager vem = editor.Add<VoxelEditorManager> ();
		VoxelClickActions vca = editor.Add<VoxelClickActions> ();
		LeanTapActions lta = editor.Add<LeanTapActions> ();

		// Canvas
		Transform canvas = Obj ("Canvas", null).transform;
		bl_OrbitTouchPad touchPad = Obj ("Orbit Touch Pad", canvas).Add<bl_OrbitTouchPad> ();

		Button toggleMode = Btn ("Click Action", canvas, vem.ToggleClickAction);
		Image toggleModeIcon = Obj ("Icon", toggleMode.transform).AddComponent<Image> ();
		Transform palette = Obj ("Palette", canvas).transform;
		for (int i = 0; i < colorNames.Length; i++) {
			string rgb = colorValues[i];
			Btn (colorNames[i], palette, () => vem.SetActiveColor (rgb));
		}
		Button arrowToggle = Btn ("Arrow", canvas, vem.ToggleArrow);
		Button wheelToggle = Btn ("Wheels", canvas, vem.ToggleWheels);
		Button turretToggle = Btn ("Turret", canvas, vem.ToggleTurret);
		Btn ("Camera Target", canvas, vem.ToggleCamTarget);
		Btn ("Tap Orbit", canvas, lta.ToggleTapOrbit);
		Btn ("Reload", canvas, vem.ReloadOriginalData);
		Btn ("Back", canvas, vem.Back2Menu);

		Text info = Obj ("Toggle Info", canvas).AddComponent<Text> ();
		ToggleButtonsTankMode tankButtons = canvas.gameObject.Add<ToggleButtonsTankMode> ();
		tankButtons.toggleWheelsButton = wheelToggle.gameObject;
		tankButtons.toggleTurretButton = turretToggle.gameObject;
		tankButtons.infoText = info;

		// VoxelEditorManager
		vem.lta = lta;
		vem.vca = vca;
		vem.orbitCam = orbitCam;
		vem.mainCam = mainCam;
		vem.spawnPoint = spawnPoint;
		vem.directionArrow = arrow;
		vem.toggleModeButton = toggleMode;
		vem.wheelToggleButton = wheelToggle;
		vem.arrowToggleButton = arrowToggle;
		vem.turretToggleButton = turretToggle;
		vem.toggleModeSprite = toggleModeIcon;
		vem.addColor = new Color (0.3f, 0.85f, 0.3f);
		vem.removeColor = new Color (0.9f, 0.3f, 0.3f);
		vem.paintColor = new Color (0.3f, 0.5f, 0.95f);
		vem.addSprite = Art ("Add Voxel");
		vem.removeSprite = Art ("Remove Voxel");
		vem.paintSprite = Art ("Paint Voxel");
		toggleModeIcon.sprite = vem.addSprite;

		vca.lta = lta;
		vca.vem = vem;
		vca.activeVoxelColor = Color.white;

		lta.vca = vca;
		lta.vem = vem;
		lta.touchArea = touchPad;
	}
}
