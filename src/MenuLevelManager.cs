/*
 * Builds the level select screen from saved progress stored under the current player's key prefix.
 * Each entry in menuLevels gets a star sprite from its saved star count. It is shown unlocked or
 * locked by its position against the saved unlocked count. The child parts of each entry are found
 * by name through getChildGameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuLevelManager : ALRORIOSingleton<MenuLevelManager> {
	public GameObject[] menuLevels;
	public int unlockedLevelCount;
	public Sprite defaultState;
	public Sprite oneState;
	public Sprite twoState;
	public Sprite threeState;
	private string currentLevelGameObjectName;
	/// <summary>
	/// Filled in Start by level position, so it must be at least as long as menuLevels.
	/// </summary>
	public int[] currentStarsForThisLevel;

	void Start () {

		// A missing key reads as 0, which still leaves the first level open.
		unlockedLevelCount = PlayerPrefs.GetInt(PlayersList.Instance.getPrefsPrefix()+ "unlockedLevelCount");
		Debug.Log("Unlocked level count: " + unlockedLevelCount);
		int levelCounter=0;
		foreach(GameObject level in menuLevels)
		{

			GameObject lockObject = getChildGameObject(level, "Lock");
			GameObject textObject = getChildGameObject(level, "Text 1");
			GameObject starsObject = getChildGameObject(level, "Stars");
			GameObject imageObject = getChildGameObject(level, "HowTo");

			currentStarsForThisLevel[levelCounter] = PlayerPrefs.GetInt(PlayersList.Instance.getPrefsPrefix()+ "Level " + level.name + "_currentLevelStars");
			
			
			// Counts outside 0 to 3 leave the sprite as it was set in the scene.
			if(currentStarsForThisLevel[levelCounter] == 0)
			{
				starsObject.GetComponent<Image>().sprite = defaultState;
			}
			else if(currentStarsForThisLevel[levelCounter] == 1)
			{
				starsObject.GetComponent<Image>().sprite = oneState;
			}
			else if(currentStarsForThisLevel[levelCounter] == 2)
			{
				starsObject.GetComponent<Image>().sprite = twoState;
			}
			else if(currentStarsForThisLevel[levelCounter] == 3)
			{
				starsObject.GetComponent<Image>().sprite = threeState;
			}
			
			
			// Indexes up to and including the count unlock, so a count of 2 opens levels 0, 1 and
			// 2.
			if(levelCounter <= unlockedLevelCount)
			{
				level.GetComponent<Button>().enabled = true;
				lockObject.SetActive(false);
				textObject.SetActive(true);
				imageObject.SetActive(true);
			}
			else
			{
				level.GetComponent<Button>().enabled = false;
				lockObject.SetActive(true);
				textObject.SetActive(false);
				starsObject.SetActive(false);
				imageObject.SetActive(false);
			}
			levelCounter = levelCounter+1;
		}

	}

		public static GameObject getChildGameObject(GameObject fromGameObject, string withName) {
		// Passing true includes inactive children; the search also covers the root itself and
		// returns the first match, or null when none matches.
		Transform[] ts = fromGameObject.transform.GetComponentsInChildren<Transform>(true);
		foreach (Transform t in ts) if (t.gameObject.name == withName) return t.gameObject;
		return null;
	}
	
	public void SetSceneLevel(int levelNumber)
	{	
		PlayerPrefs.SetString (PlayersList.Instance.getPrefsPrefix()+"isSurvival", "No");
	}
	
	IEnumerator LoadScene(string sceneName) {
		yield return new WaitForSeconds(.2f);
	}


}
