/*
 * Stand-in for the mobile ad service: loads an ad at once when asked and tells the AdManager it
 * is ready. Shown ads are written to the log; a shown rewarded video plays to its end and the
 * reward is given by the handler that showed it: the RewardedVideoHandler while its get-cash menu
 * is open, else the RewardsHandler, when the scene has one.
 */
using UnityEngine;

public class AdManagerHelper : MonoBehaviour {

	bool interstitialLoaded;
	bool rewardedLoaded;

	public void RequestInterstitial (string iosUnitId, string androidUnitId) {
		interstitialLoaded = true;
		AdManager.I.isInterstitialReady = true;
	}

	public void RequestRewardBasedVideo (string iosUnitId, string androidUnitId) {
		rewardedLoaded = true;
		AdManager.I.isRewardedReady = true;
	}

	public void RequestNativeExpressAdView (string iosUnitId, string androidUnitId, int width, int height) {
		AdManager.I.isNativeReady = true;
		Debug.Log("Native ad shown (" + width + "x" + height + " dp)");
	}

	public void ShowInterstitial () {
		if (!interstitialLoaded) {
			Debug.Log("Interstitial ad not loaded");
			return;
		}
		Debug.Log("Interstitial ad shown");
	}

	public void ShowRewardBasedVideo () {
		if (!rewardedLoaded) {
			Debug.Log("Rewarded video not loaded");
			return;
		}
		Debug.Log("Rewarded video shown");

		RewardedVideoHandler getCash = FindObjectOfType<RewardedVideoHandler>();
		if (getCash != null && getCash.getCashMenu.activeInHierarchy)
			getCash.TriggerReward();
		else if (RewardsHandler.Instance != null)
			RewardsHandler.Instance.TriggerReward();
	}

	public void DestroyNative () {
		Debug.Log("Native ad removed");
	}
}
