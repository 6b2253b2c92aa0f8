/*
 * Gates a rewarded-ad button behind a cooldown kept in PlayerPrefs. Start computes the seconds
 * since the saved reward time into total, and registered buttons show only once total reaches
 * differenceInSeconds. StartRewardVideo plays an ad through AdManager or Unity Ads. A finished
 * Unity ad calls TriggerReward, which pays coins and two stars, hides the buttons and restarts the
 * cooldown by saving the current time.
 */
using UnityEngine;
using System;
using UnityEngine.Advertisements;
using System.Collections.Generic;

public class RewardsHandler : MonoBehaviour
{
    private static RewardsHandler _Instance;
    public bool useUnity;
    public int rewardAmount;
    public List<GameObject> rewardScreens = new List<GameObject>();
    public List<GameObject> rewardButtons = new List<GameObject>();
    public AudioClip rewardClip;
    public GameObject rewardStartScreen;
    public GameObject rewardOKView;
    public GameObject rewardNOKView;
    public GameObject lastActiveView;
    int total;
    /// <summary>
    /// 60 * 60 * 3 is 10800 seconds, the gap required before buttons show again.
    /// </summary>
    public int differenceInSeconds = (60 * 60 * 3);

    public static RewardsHandler Instance
    {
        get
        {
            if (_Instance == null)
                _Instance = FindObjectOfType<RewardsHandler>();

            return _Instance;
        }
    }

    void Start()
    {
        // With no saved key, GetPrefString returns a fixed fallback date long past, so total
        // clears the cooldown.
        DateTime lastHour = GetPrefString();

        DateTime currentHour = System.DateTime.Now;

        total = CalcTimeDiff(currentHour, lastHour);

        Debug.Log ("Diff in seconds between: " + currentHour + " and " + lastHour + " === " + total + " seconds.");
    }

    public void StartRewardVideo()
    {
        if (!useUnity)
        {
            // When no rewarded ad is ready, nothing is shown and only the log line runs.
            if (AdManager.I.isRewardedReady)
            {
                 AdManager.I.ShowRewardedVideo();
            }
        }
        else
        {
            ShowUnityRewardedAd();
        }

        Debug.Log ("Reward Ad Show...");
    }

    public void TriggerReward()
    {
        rewardStartScreen.SetActive(false);
        rewardOKView.SetActive(true);
        SoundEffects(rewardClip);

        // Coins are updated in memory, on the label and in PlayerPrefs so all three match.
        ShopManager.Instance.playerCoins += rewardAmount;
        ShopManager.Instance.playerCoinsLabel.text = ShopManager.Instance.playerCoins + "";

        PlayerPrefs.SetInt(PlayersList.Instance.getPrefsPrefix() + "PlayerCoins", ShopManager.Instance.playerCoins);

        int totalStars = 0;
        // A missing star key counts as 0, so the first reward stores 2.
        if (PlayerPrefs.HasKey(PlayersList.Instance.getPrefsPrefix() + "_totalGameStars"))
        {
            totalStars = PlayerPrefs.GetInt(PlayersList.Instance.getPrefsPrefix() + "_totalGameStars");
        }
        else
        {
            totalStars = 0;
        }

        totalStars = (totalStars + 2);
        PlayerPrefs.SetInt(PlayersList.Instance.getPrefsPrefix() + "_totalGameStars", totalStars);


        foreach (GameObject btn in rewardButtons)
        {
            btn.SetActive(false);
        }


        // Saving now as the reward time drops total to about 0, restarting the cooldown.
        string tString = SetPrefString(System.DateTime.Now);
        writePrefString(tString);
        total = CalcTimeDiff(System.DateTime.Now, GetPrefString());
    }

    void SoundEffects(AudioClip sfxClip)
    {
        // Plays the clip on a temporary 2D child object that is destroyed after the clip's length,
        // so overlapping calls each get their own source.
        GameObject sndGameObject = new GameObject(sfxClip.name);
        sndGameObject.AddComponent<AudioSource>();
        sndGameObject.transform.parent = transform;
        sndGameObject.transform.localPosition = Vector3.zero;
        sndGameObject.GetComponent<AudioSource>().spatialBlend = 0;
        sndGameObject.GetComponent<AudioSource>().volume = 0.8f;
        sndGameObject.GetComponent<AudioSource>().clip = sfxClip;
        sndGameObject.GetComponent<AudioSource>().Play();

        Destroy(sndGameObject, sfxClip.length);
    }

    public void RegisterButton(GameObject button)
    {
        rewardButtons.Add(button);
        // Each new button is shown or hidden at once from the current total.
        CheckButtonsStatus();
    }

    public void RegisterScreen(GameObject screen)
    {
        rewardScreens.Add(screen);
    }

    void CheckButtonsStatus()
    {
        if (total >= differenceInSeconds)
        {
            foreach (GameObject btn in rewardButtons)
            {
                btn.SetActive(true);
            }
        }
        else
        {
            foreach (GameObject btn in rewardButtons)
            {
                btn.SetActive(false);
            }
        }
    }

    public DateTime GetPrefString()
    {
        if (PlayerPrefs.HasKey(PlayersList.Instance.getPrefsPrefix() + "RewardVideoTime"))
        {
            string time = PlayerPrefs.GetString(PlayersList.Instance.getPrefsPrefix() + "RewardVideoTime");
            // Expects six parts in SetPrefString's order: day, month, year, hour, minute, second;
            // a malformed string makes indexing or int.Parse throw.
            string[] tsplit = time.Split('.');

            int yearT = int.Parse(tsplit[2]);
            int monthT = int.Parse(tsplit[1]);
            int dayT = int.Parse(tsplit[0]);
            int hourT = int.Parse(tsplit[3]);
            int minuteT = int.Parse(tsplit[4]);
            int secondT = int.Parse(tsplit[5]);

            DateTime dTime = new DateTime(yearT, monthT, dayT, hourT, minuteT, secondT);

            return dTime;
        }

        DateTime dTime2 = new DateTime(2017, 1, 1, 0, 0, 0);
        return dTime2;
    }

    public string SetPrefString(DateTime t)
    {
        int year = t.Year;//ANO
        int month = t.Month;//MES
        int day = t.Day; //DIA
        int hour = t.Hour;//HORA
        int minute = t.Minute;//MINUTO
        int second = t.Second;//SEGUNDO

        // Parts are joined unpadded, so minute 7 is written as 7, not 07; GetPrefString splits on
        // the dots to read them back.
        string date_string = day + "." + month + "." + year + "." + hour + "." + minute + "." + second;

        return date_string;
    }

    public void writePrefString(string s)
    {
        PlayerPrefs.SetString(PlayersList.Instance.getPrefsPrefix() + "RewardVideoTime", s);
    }

    public int CalcTimeDiff(DateTime now, DateTime before)
    {
        // Whole seconds from before to now, truncated; negative if before is later than now.
        return (int)(now - before).TotalSeconds;
    }
    public void LoadStartWatchView(GameObject lastView)
    {
        rewardStartScreen.SetActive(true);
        lastActiveView = lastView;
        lastView.SetActive(false);
    }

    public void ShowUnityRewardedAd()
    {
        // Shows the ad only when the rewardedVideo placement is ready; HandleShowResult receives
        // the outcome.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            // Only a fully watched ad pays out; skipped or failed results just log.
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                TriggerReward();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
}
