/*
 * Manages the interchangeable variants of one car part, which are its child objects, and which one
 * is shown. On Start it reads the car index, sends AddPart with itself to the root object, and
 * collects its children into parts. It then shows the saved variant, or the first one if
 * firstPartEnabled. It tracks the owned variant (oldActivePart, oldActivePartIndex) separately
 * from the shown one (currentActivePart, activePartIndex). NextPart and PrevPart change the shown
 * variant, and NoPartChange reverts to the owned one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TuningPart : MonoBehaviour {
	
	/// <summary>
	/// 999 marks no variant. oldActivePartIndex is the owned variant and activePartIndex the one on
	/// display.
	/// </summary>
	public int oldActivePartIndex = 999;
	public bool isShowroomDummy;
	public bool isPlayer;
	public GameObject oldActivePart;
	public GameObject currentActivePart;
	public int activePartIndex = 999;
	public bool firstPartEnabled;
	public int partChangePrice;
	public GameObject[] parts;
	public Renderer[] renderers;

	void Start () {
		int currentCarIndex = 0;
		// The scene with build index 0 uses the shop's active car; other scenes read the saved
		// CarIndex.
		if (SceneManager.GetActiveScene ().buildIndex == 0) {
			currentCarIndex = ShopManager.Instance.activePlayerIndex;
		} else {
			currentCarIndex = PlayerPrefs.GetInt (PlayersList.Instance.getPrefsPrefix () + "CarIndex");
		}

		int partInd = 0;
		// This is the key BuySelectedPart writes. Without it partInd becomes 999, which matches no
		// child.
		bool notDefaultCar = PlayerPrefs.HasKey (PlayersList.Instance.getPrefsPrefix() + "_carIndex_" + currentCarIndex + "_part_" + gameObject.name);
		Debug.Log ("Starting up, checking pref: " + PlayersList.Instance.getPrefsPrefix () + "_carIndex_" + currentCarIndex + "_part_" + gameObject.name + ", with result: notDefaultCar = " + notDefaultCar);
		if (notDefaultCar) {
			partInd = PlayerPrefs.GetInt (PlayersList.Instance.getPrefsPrefix() + "_carIndex_" + currentCarIndex + "_part_" + gameObject.name);
		} else {
			partInd = 999;
		}
		// DontRequireReceiver keeps the call from raising an error when nothing on the root has an
		// AddPart method.
		transform.root.SendMessage ("AddPart", this, SendMessageOptions.DontRequireReceiver);
		parts = new GameObject[transform.childCount];
		int childIndex = 0;
		// Hides every child, then shows the saved variant, or child 0 when nothing matches and
		// firstPartEnabled is set. A saved 2 with three children shows only the third.
		foreach (Transform child in transform) {
			parts [childIndex] = child.gameObject;
			child.gameObject.SetActive (false);
			if (partInd == childIndex) {
				Debug.Log ("Setting " + child.gameObject.name + " as active part due to Prefs Part Index value: " + partInd);
				child.gameObject.SetActive (true);
				currentActivePart = child.gameObject;
				activePartIndex = childIndex;
			} else if (firstPartEnabled && childIndex == 0) {
				child.gameObject.SetActive (true);
				currentActivePart = child.gameObject;
				activePartIndex = childIndex;
			}
			childIndex++;
		}
		CheckPrefs ();

		int partIndex = 0;
		// Shows the owned variant again, since CheckPrefs may have hidden it when it turned off
		// child 0.
		foreach (Transform child in transform) {
			if (partIndex == oldActivePartIndex) {
				child.gameObject.SetActive (true);
			}
			partIndex++;
		}

		ApplyColorValues ();
	}

	/// <summary>
	/// Reads a saved "r,g,b" string such as "1,0,0" for this car and part. It sets that color as
	/// _Color on every paint material of every variant. If no color string was saved, the method
	/// does nothing.
	/// </summary>
	public void ApplyColorValues() {
		int carInd = 0;

		if (SceneManager.GetActiveScene ().buildIndex == 0) {
			carInd = ShopManager.Instance.activePlayerIndex;
		} else {
			carInd = PlayerPrefs.GetInt (PlayersList.Instance.getPrefsPrefix () + "CarIndex");
		}

		Debug.Log("Applying color values for part " + gameObject.name.ToString() + ", carIndex: " + carInd.ToString());


		string partColorValues = PlayerPrefs.GetString(PlayersList.Instance.getPrefsPrefix() + "_carIndex_"+carInd.ToString() + "_current_color_" + gameObject.name);
		if (partColorValues != string.Empty)
		{
			string[] splitArray = partColorValues.Split(char.Parse(","));
			Color partColor = new Color(float.Parse(splitArray[0]), float.Parse(splitArray[1]), float.Parse(splitArray[2]));


			// Rebuilt from parts on each call, so Start must have filled parts first. A variant
			// without a MeshRenderer leaves a null slot, which the loop skips.
			renderers = new Renderer[parts.Length];
			int counter = 0;
			foreach (GameObject go in parts)
			{
				renderers[counter] = go.GetComponent<MeshRenderer>();
				counter++;
			}
			if (renderers.Length > 0)
			{
				foreach (MeshRenderer r in renderers)
				{
					if (r == null)
						continue;
					// Renderer.materials returns this renderer's own material instances, so the
					// shared material asset keeps its color.
					foreach (Material mat in r.materials)
					{
						if (mat.shader.name == "3DAutosports/Car Paint")
						{
							mat.SetColor("_Color", partColor);
						}
					}
				}
			}
		}

	}

	/// <summary>
	/// With a saved key, the saved variant becomes both owned and shown: child 0 is hidden first,
	/// so a saved 0 still ends up visible. Without a key, whatever Start showed becomes owned,
	/// which may be nothing (999 and null).
	/// </summary>
	void CheckPrefs() {
		int partInd = 0;

		int carInd = 0;

		if(SceneManager.GetActiveScene().buildIndex == 0){
			carInd = ShopManager.Instance.activePlayerIndex;
		} else {
			carInd = PlayerPrefs.GetInt (PlayersList.Instance.getPrefsPrefix () + "CarIndex");
		}

		bool doHaveKey = PlayerPrefs.HasKey (PlayersList.Instance.getPrefsPrefix() + "_carIndex_"+carInd.ToString() + "_part_" + gameObject.name);

		if (doHaveKey) {
			partInd = PlayerPrefs.GetInt (PlayersList.Instance.getPrefsPrefix() + "_carIndex_"+carInd.ToString() + "_part_" + gameObject.name);
			oldActivePartIndex = partInd;
			oldActivePart = parts [oldActivePartIndex];

			activePartIndex = oldActivePartIndex;
			currentActivePart = oldActivePart;
			parts [0].SetActive (false);

			oldActivePart.SetActive (true);
		} else {
			oldActivePartIndex = activePartIndex;
			oldActivePart = currentActivePart;
			if (parts [0] != null) {
				parts [0].SetActive (false);
			}
			if (oldActivePart != null) {
				oldActivePart.SetActive (true);
			}
		}
	}

	/// <summary>
	/// Wraps past the last variant to 0. From 999 the increment gives 1000, which also wraps to 0.
	/// Only the new variant stays visible.
	/// </summary>
	public void NextPart () {
		activePartIndex++;
		if (activePartIndex > parts.Length - 1) {
			activePartIndex = 0;
		}
		foreach (GameObject go in parts) {
			go.gameObject.SetActive (false);
		}
		parts [activePartIndex].gameObject.SetActive (true);
		currentActivePart = parts [activePartIndex];
	}

	/// <summary>
	/// From 999 it goes to 0. Below 0 it wraps to the last variant, so from 0 with four parts it
	/// goes to 3.
	/// </summary>
	public void PrevPart () {
		if (activePartIndex == 999) {
			activePartIndex = 0;
		} else {
			activePartIndex--;
		}
		if (activePartIndex < 0) {
			activePartIndex = parts.Length - 1;
		}
		foreach (GameObject go in parts) {
			go.gameObject.SetActive (false);
		}
		parts [activePartIndex].gameObject.SetActive (true);
		currentActivePart = parts [activePartIndex];
	}


	void Update () {
	
	}

	/// <summary>
	/// Reverts to the owned variant and shows only it; with firstPartEnabled, child 0 is shown as
	/// well. The visible state is then read back, so the last active child becomes current. If
	/// nothing is owned and firstPartEnabled is off, every child stays hidden and the index stays
	/// 999.
	/// </summary>
	public void NoPartChange () {
		currentActivePart = oldActivePart;
		activePartIndex = oldActivePartIndex;
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive (false);
		}
		if (activePartIndex != 999) {
			currentActivePart.SetActive (true);
		}

		int childIndex = 0;

		foreach (Transform child in transform)
		{
			if (firstPartEnabled && childIndex == 0) {
				child.gameObject.SetActive (true);
			}
			if (child.gameObject.activeInHierarchy) {
				currentActivePart = child.gameObject;
				activePartIndex = childIndex;
			}
			childIndex++;
		}
	}
}
