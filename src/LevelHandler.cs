/*
 * Unlocks mode buttons by pref. Awake marks modes 0 and 1 as owned. Check then gives each owned
 * mode a working collider and hides its Price Label child, and does the reverse for the rest.
 * Purchase records ownership, restarts the mode object and reruns Check.
 */
using UnityEngine;

public class LevelHandler : MonoBehaviour {

	public GameObject[] modes;
	public GameObject[] levels;


	// Use this for initialization
	void Awake () {
	
		if(!PlayerPrefs.HasKey("OwnedModeIndex0"))
			PlayerPrefs.SetInt("OwnedModeIndex0", 1);

		if(!PlayerPrefs.HasKey("OwnedModeIndex1"))
			PlayerPrefs.SetInt("OwnedModeIndex1", 1);

	}

	void Start()
	{
		Check();
	}
	
	// Update is called once per frame
	void Update () {


	}

	void Check()
	{

		for(int i = 0; i < modes.Length; i++)
		{

			// Ownership is the key's presence; its stored value is never read.
			if(PlayerPrefs.HasKey("OwnedModeIndex" + i))
			{
				modes[i].GetComponent<BoxCollider>().enabled = true;

				GameObject go = modes[i].transform.FindChild("Price Label").gameObject;

				go.SetActive(false);


			}else{

				modes[i].GetComponent<BoxCollider>().enabled = false;

				GameObject go = modes[i].transform.FindChild("Price Label").gameObject;

				go.SetActive(true);
			}

		}


	}
	
	public void Purchase(int index)
	{

		PlayerPrefs.SetInt("OwnedModeIndex" + index, 1);

		modes[index].SetActive(false);

		modes[index].SetActive(true);


		Check();
	}
}
