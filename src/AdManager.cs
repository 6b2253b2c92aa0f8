/*
 * Singleton front for ads that passes each request to the AdManagerHelper in amh, always giving it
 * both the iOS and the Android unit id. Start requests an interstitial. In scenes past build index
 * 1 it also copies the gameplay menu's cross-promo objects, so they can be shown or hidden
 * together. Banner and interstitial display are gated by the bannerShown and isInterstitialReady
 * flags.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using System.Collections.Generic;

public class AdManager : ALRORIOSingleton<AdManager> {
    public AdManagerHelper amh;

	[Header ("Ad Manager Setup")]
	// Ad Unit Setup
	public string androidBannerUnitId;
	public string iosBannerUnitId;
	public string androidInterstitialUnitId;
	public string iosInterstitialUnitId;
	public string androidNativeUnitId;
	public string iosNativeUnitId;
	public string androidRewardedId;
	public string iosRewardedId;
	
	public bool isInterstitialReady = false;
	public bool isNativeReady = false;
	public bool isRewardedReady = false;

	// Native card banner size. increase=bigger banner
	public int nativeDpWidth = 280;
	public int nativeDpHeight = 100;

	float realUsedDpi = 0f;

	public bool bannerShown = false;

    public List<JSON_CrossPromo> jcpl = new List<JSON_CrossPromo>();

	// Use this for initialization
	void Start () {
		
		InitAds ();

        // Build indexes 0 and 1 skip the cross-promo list, and ToggleCrossPromoNative repeats the
        // same check.
        if (SceneManager.GetActiveScene().buildIndex > 1)
        {
            foreach (JSON_CrossPromo p in MenuHandlerGameplay.Instance.CrossPromos)
            {
                jcpl.Add(p);
            }
        }

        isNativeReady = false;

	}
	
    public void ToggleCrossPromoNative(bool state)
    {
        if (SceneManager.GetActiveScene().buildIndex > 1)
        {
            foreach (JSON_CrossPromo p in jcpl)
            {
                p.gameObject.SetActive(state);
            }
        }
    }


	void InitAds () {
        amh.RequestInterstitial(iosInterstitialUnitId, androidInterstitialUnitId);

	}

	//Native Functions
	public void DisplayBanner () {
		// bannerShown makes repeated calls request only one banner.
		if (!bannerShown) {
            amh.RequestNativeExpressAdView(iosNativeUnitId, androidNativeUnitId, nativeDpWidth, nativeDpHeight);
			bannerShown = true;
		}
	}
	public void HideBanner () {
		// Hiding clears bannerShown, so a later DisplayBanner requests a new banner.
		if (bannerShown) {
            amh.DestroyNative();
			bannerShown = false;
        }
	}

	//Interstitial ads
	
	public void DisplayInterstitial () {
		StartCoroutine (ShowInterstitial ());
	}

	IEnumerator ShowInterstitial () {
		// Waits 0.1 seconds, then shows only if isInterstitialReady is true.
		yield return new WaitForSeconds (0.1f);
		if (isInterstitialReady) {

            amh.ShowInterstitial();

        }
	}

    // Rewarded
    public void RequestRewardedVideo () {
        amh.RequestRewardBasedVideo(iosRewardedId, androidRewardedId);
    }

    public void ShowRewardedVideo () {
        amh.ShowRewardBasedVideo();
    }

}
