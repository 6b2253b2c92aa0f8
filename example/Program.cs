/*
 * The start: does the host's part of what Unity does. It registers the build list and the scene
 * builders, loads the main menu (build index 0), runs the frame loop and clicks the buttons named
 * on the command line in order, printing the scene, the active menu, the labels and the buttons
 * that can be clicked after each (a shown button that is disabled, by a countdown say, is waited
 * for). A scene the game loads is built and run for a few seconds. For example, to earn coins with
 * a rewarded video, buy the second car and start a voxel arena round with it:
 *
 *   dotnet run --project example -- Play Cars "Get Cash" Watch Continue Next Buy Select Arena
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program {

	// Game time run after each click; buttons that load a scene do it a second later.
	const float afterClick = 1.5f;
	// Game time a loaded gameplay scene runs before its HUD is printed.
	const float newScene = 5f;
	// Game time a shown but disabled button is waited for (a countdown, say).
	const float waitForButton = 10f;

	public static int Main (string[] args) {
		EngineHost.Reset ();
		EngineHost.Version = "1.0";
		EngineHost.RegisterScenes (SceneList.BuildList ());
		EngineHost.RegisterScene (SceneList.MainMenu, MainMenuScene.Build);
		EngineHost.RegisterScene (SceneList.VoxelEditor, VoxelEditorScene.Build);
		GameplayScenes.Register ();

		EngineHost.LoadScene (0);
		EngineHost.RunSeconds (1f);
		Report ("Start");

		int missed = 0;
		foreach (string name in args) {
			Button button = MainMenuScene.FindButton (name);
			if (button == null) {
				System.Console.WriteLine ();
				System.Console.WriteLine ("== No button \"" + name + "\" is shown ==");
				missed++;
				continue;
			}
			for (float waited = 0f; !button.interactable && waited < waitForButton; waited += EngineHost.FrameStep) {
				EngineHost.Frame ();
			}
			string scene = SceneManager.GetActiveScene ().name;
			if (!EngineHost.Click (button)) {
				System.Console.WriteLine ();
				System.Console.WriteLine ("== Button \"" + name + "\" can't be clicked ==");
				missed++;
				continue;
			}
			EngineHost.RunSeconds (afterClick);
			Report ("Clicked " + button.gameObject.name);
			if (SceneManager.GetActiveScene ().name != scene) {
				GameplayScenes.RunAndReport (newScene);
			}
		}
		return missed == 0 ? 0 : 1;
	}

	static void Report (string title) {
		System.Console.WriteLine ();
		System.Console.WriteLine ("== " + title + " ==");
		System.Console.WriteLine ("Scene: " + SceneManager.GetActiveScene ().name);
		MainMenuManager menu = Object.FindObjectOfType<MainMenuManager> ();
		if (menu != null && menu.currentActiveMenu != null) {
			System.Console.WriteLine ("Menu: " + menu.currentActiveMenu.name);
		}
		foreach (ShowroomRotate shown in Object.FindObjectsOfType<ShowroomRotate> ()) {
			System.Console.WriteLine ("On display: " + shown.gameObject.name.Replace ("(Clone)", ""));
		}
		// A button's caption, its name, is listed with the buttons.
		foreach (Text label in Object.FindObjectsOfType<Text> ()) {
			if (label.enabled && !string.IsNullOrEmpty (label.text) && (label.transform.parent == null || label.text != label.transform.parent.name)) {
				System.Console.WriteLine ("  " + label.gameObject.name + ": " + label.text.Replace ("\r", "").Replace ("\n", " / "));
			}
		}
		List<string> buttons = new List<string> ();
		foreach (Button button in Object.FindObjectsOfType<Button> ()) {
			if (button.enabled && button.interactable && button == MainMenuScene.FindButton (button.gameObject.name)) {
				buttons.Add (button.gameObject.name);
			}
		}
		System.Console.WriteLine ("Buttons: " + string.Join (", ", buttons));
	}
}
