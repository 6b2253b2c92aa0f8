/*
 * Offers players a coin reward for watching a video, at most once per time window. On start it
 * requests a rewarded video and compares the current local time with the last reward time in
 * PlayerPrefs, showing the get-cash labels only when more than differenceInSeconds have passed.
 * TriggerReward shows the success page and adds rewardAmount coins to both PlayerPrefs and the
 * shop display. The reward coroutine then hides the labels, stamps the new time and plays a coin
 * sound.
 */
using UnityEngine;
using System.Collections;

public class RewardedVideoHandler : MonoBehaviour {

	// gameobjects/buttons/labels
	public GameObject getCashMenu;
	public GameObject[] getCashLabels;
	public GameObject okPage;
	public GameObject nokPage;

	// identification strings
	public string appId;
	public string zoneId;

	// audio clip
	public AudioClip coinsSFX;

	// switchback menus
	public GameObject lastActiveMenu;
	public string lastActiveMenuToggle;

	/// <summary>
	/// 21600 seconds is six hours between rewards.
	/// </summary>
	public int differenceInSeconds = 21600;
	public int rewardAmount = 10000;

	void Start () {
		// request a rewarded video file on startup of monetization manager
		AdManager.I.RequestRewardedVideo ();

		// check if X hours used ... if yes, enable get money labels
		System.DateTime lastTime = GetPrefString();
		System.DateTime currTime = System.DateTime.Now;
		int difference = CalcTimeDiff (currTime, lastTime);

		Debug.Log ("Diff in seconds between: " + currTime + " and " + lastTime + " === " + difference + " seconds.");

		// With no stored time, GetPrefString returns a fixed early date, so the difference is
		// large and the labels show.
		if (difference > differenceInSeconds) {
			// do it
			foreach (GameObject g in getCashLabels) {
				g.SetActive (true);
			}
		} else {
			foreach (GameObject g in getCashLabels) {
				g.SetActive (false);
			}
		}
	}

	public string SetPrefString (System.DateTime t) {
		int year = t.Year;
		int month = t.Month;
		int day = t.Day;
		int hour = t.Hour;
		int minute = t.Minute;
		int second = t.Second;

		// Stored as "day.month.year.hour.minute.second" without zero padding; GetPrefString splits
		// on '.' and reads the parts back by these positions.
		string dateString = day + "." + month + "." + year + "." + hour + "." + minute + "." + second;
		return dateString;
	}

	public void writePrefString (string s) {
		PlayerPrefs.SetString (PlayersList.Instance.getPrefsPrefix() + "RewardVideoTime", s);
	}

	public System.DateTime GetPrefString () {
		if (PlayerPrefs.HasKey (PlayersList.Instance.getPrefsPrefix() + "RewardVideoTime")) {
			string getDate = PlayerPrefs.GetString (PlayersList.Instance.getPrefsPrefix() + "RewardVideoTime");
			string[] sub = getDate.Split ('.');
			// Index 2 is the year, because the day comes first in the stored string.
			int Y = int.Parse (sub [2]);
			int M = int.Parse (sub [1]);
			int D = int.Parse (sub [0]);
			int H = int.Parse (sub [3]);
			int MN = int.Parse (sub [4]);
			int S = int.Parse (sub [5]);
			System.DateTime parsed = new System.DateTime (Y, M, D, H, MN, S);
			return parsed;
		} else {
			System.DateTime old = new System.DateTime (2016, 1, 1, 0, 0, 0);
			return old;
		}
	}

	public int CalcTimeDiff (System.DateTime now, System.DateTime before) {
		// The difference is truncated to whole seconds, and is negative if before lies after now.
		return (int)(now - before).TotalSeconds;
	}

	public void TriggerReward () {
		okPage.SetActive (true);
		getCashMenu.SetActive (false);
		RewardPlayer ();
	}

	public void ShowAd () {
		AdManager.I.ShowRewardedVideo ();
	}

	void RewardPlayer () {
		int coins = PlayerPrefs.GetInt (PlayersList.Instance.getPrefsPrefix() + "PlayerCoins");
		int addNew = coins + rewardAmount;
		PlayerPrefs.SetInt (PlayersList.Instance.getPrefsPrefix() + "PlayerCoins", addNew);
		// The shop's cached count and label are updated too, so the displayed coins match the
		// saved value.
		ShopManager.Instance.playerCoins = addNew;
		ShopManager.Instance.playerCoinsLabel.text = addNew + "";

		StartCoroutine (DelayedCoinSound ());
	}

	IEnumerator DelayedCoinSound () {
		// turn off getCash Labels
		foreach (GameObject g in getCashLabels) {
			g.SetActive (false);
		}	

		// The reward time is stamped here, so the six-hour wait counts from when the coins were
		// given.
		string timeNow = SetPrefString (System.DateTime.Now);
		writePrefString (timeNow);
		yield return new WaitForSeconds (1f);
		SoundEffects (coinsSFX);
	}

	void SoundEffects (AudioClip sfxClip) {
		GameObject soundEffect = new GameObject (sfxClip.name); 
		soundEffect.AddComponent <AudioSource>();
		soundEffect.transform.parent = transform;
		soundEffect.transform.localPosition = Vector3.zero;
		soundEffect.GetComponent<AudioSource>().spatialBlend = 0.0f;
		soundEffect.GetComponent<AudioSource>().volume = 0.8f;
		soundEffect.GetComponent<AudioSource>().clip = sfxClip;
		soundEffect.GetComponent<AudioSource>().Play ();

		// The temporary 2D audio object is destroyed once the clip's length has passed.
		Destroy (soundEffect, sfxClip.length);
	}

	public void SetMenuToggleFor (string what) {
		lastActiveMenuToggle = what;
	}

	public void SetLastActiveMenu (GameObject g) {
		lastActiveMenu = g;
	}

	public void EnableLastActiveMenu () {
	}

	public void BackToLastActiveMenu () {
		EnableLastActiveMenu ();
		// Hides the cash menu and both result pages.
		getCashMenu.SetActive (false);
		okPage.SetActive (false);
		nokPage.SetActive (false);
	}
}
