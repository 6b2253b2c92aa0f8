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
		Fader s = init.GetComponent<Fader>();
		s.fadeDamp = damp;
		s.fadeScene = scene;
		s.fadeColor = col;
		s.start = true;
	}
}
