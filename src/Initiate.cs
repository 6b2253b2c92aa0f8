/*
 * Creates a GameObject named "Fader", adds a Fader, and gives it the target scene, color and
 * damping with start set to true.
 */
using UnityEngine;

public static class Initiate {
	
	public static void Fade (string scene, Color col, float damp) {
		GameObject init = new GameObject();
		init.name = "Fader";
		init.AddComponent<Fader>();
		Fader fader = init.GetComponent<Fader>();
		fader.fadeDamp = damp;
		fader.fadeScene = scene;
		fader.fadeColor = col;
		fader.start = true;
	}
}
