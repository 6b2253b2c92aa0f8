/*
 * Sets up one level button in the level menu. It shows the star sprite for the current player's
 * saved stars on this level, saves the level as chosen on click, and locks levels beyond the
 * unlocked count plus one.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class DiffStars : MonoBehaviour {

	public Sprite noStars;
	public Sprite oneStar;
	public Sprite twoStars;
	public Sprite threeStars;
	private int realLevelNumber;
	private int starsForThisLevel;
	private Image starsImage;
	private Button levelButton;

    // Use this for initialization




    void Start () {
		levelButton = transform.parent.GetComponent<Button> ();
		starsImage = gameObject.GetComponent<Image> ();
		// The level number is the grandparent object's name, so that name must be a plain integer
		// or int.Parse throws and nothing below runs.
		realLevelNumber = int.Parse(transform.parent.parent.gameObject.name.ToString());
		if (PlayerPrefs.HasKey(PlayersList.Instance.getPrefsPrefix()+"_starsForLevel_" +realLevelNumber)) {
			starsForThisLevel = PlayerPrefs.GetInt (PlayersList.Instance.getPrefsPrefix()+ "_starsForLevel_" + realLevelNumber);
		} else {
			starsForThisLevel = 0;
		}
		//if level was already played, display stars based on what the player got

		if (starsForThisLevel == 0) {
			starsImage.sprite = noStars;
		} else if (starsForThisLevel == 1) {
			starsImage.sprite = oneStar;
		} else if (starsForThisLevel == 2) {
			starsImage.sprite = twoStars;
		} else if (starsForThisLevel == 3) {
			starsImage.sprite = threeStars;
		}

		levelButton.onClick.AddListener (() => {
			SetOrderLevelNumber(realLevelNumber);
				});

		int unlockedLevelCount = PlayerPrefs.GetInt (PlayersList.Instance.getPrefsPrefix() + "_UnlockedLevelCount");
		unlockedLevelCount ++;
		// The level after the unlocked count stays playable: a saved count of 2 keeps levels up to
		// 3 open, and a missing key reads as 0, so only levels up to 1 stay open.
		if (realLevelNumber > unlockedLevelCount) {
			levelButton.interactable = false;
		}

	}

	void SetOrderLevelNumber (int num)
	{
		PlayerPrefs.SetInt (PlayersList.Instance.getPrefsPrefix() + "_OrderLevelNumber", realLevelNumber);
		Debug.Log ("Setting Real Level Number: " + realLevelNumber);
	}

}
