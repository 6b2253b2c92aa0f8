/*
 * Holds the fade settings that Initiate.Fade fills in; after a scene load, isFadeIn is set to
 * true.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Fader : MonoBehaviour {

	public bool start;
	public float fadeDamp;
	public string fadeScene;
	public float alpha;
	public Color fadeColor;
	public bool isFadeIn;

	// Use this for initialization
	void Start () {
		
	}

	void OnLevelWasLoaded (int level) {
		isFadeIn = true;
	}
}
