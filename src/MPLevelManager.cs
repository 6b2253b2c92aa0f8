/*
 * Starts matches and single-player modes from the menu and opens leaderboards through GPGSActions.
 * Level-select entries pass a 1-based level number built from selectedLevelIndex to GPGSActions.
 * Every single-player entry instead saves "Level 1" as both SceneIndex and
 * SelectedLevelGameObjectName, which GameManager later reads for stars and loss counts. Each of
 * those entries then requests an interstitial ad and loads its scene one second later through
 * LoadScene. The arena entries also set the isSurvival and isSpecial flags that GameManager.Start
 * checks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MPLevelManager : ALRORIOSingleton<MPLevelManager> {
	
	public GameObject[] mpLevels;
	/// <summary>
	/// Indexed by selectedLevelIndex, so it needs an entry for every selectable index.
	/// </summary>
	public string[] leaderboardIds;
	public int selectedLevelIndex;
	void Start () {
	
	}
	
	void Update () {
	
	}

	public void ShowLeaderboardForSelectedLevelIndex() {

		GPGSActions.I.ShowLeaderboard(leaderboardIds[selectedLevelIndex]);
	}

    public void StartTimeTrialForSelectedLevelIndex()
    {

        // selectedLevelIndex is 0-based and the match takes a 1-based level, so index 2 starts
        // level "3".
        int levelNum = 1 + selectedLevelIndex;

		GPGSActions.I.QuickSceneMatchSingle(levelNum.ToString());
    }

    public void StartMuliplayerForSelectedLevelIndex()
    {

        int levelNum = 1 + selectedLevelIndex;

		GPGSActions.I.QuickSceneMatch(levelNum.ToString());
    }

    public void StartTimeTrialEndlessForSelectedLevelIndex()
    {

        // Single-player modes always save level 1, whatever selectedLevelIndex holds.
        int levelNum = 1 + 0;

        PlayerPrefs.SetString(PlayersList.Instance.getPrefsPrefix() + "SceneIndex", "Level " + levelNum.ToString());
        PlayerPrefs.SetString(PlayersList.Instance.getPrefsPrefix() + "SelectedLevelGameObjectName", "Level " + levelNum.ToString());

        AdManager.I.DisplayInterstitial();

        StartCoroutine(LoadScene("GameSceneSP_Endless"));
    }

    public void StartFreeForSelectedLevelIndex()
    {

        int levelNum = 1 + 0;

        PlayerPrefs.SetString(PlayersList.Instance.getPrefsPrefix() + "SceneIndex", "Level " + levelNum.ToString());
        PlayerPrefs.SetString(PlayersList.Instance.getPrefsPrefix() + "SelectedLevelGameObjectName", "Level " + levelNum.ToString());

        AdManager.I.DisplayInterstitial();

        StartCoroutine(LoadScene("GameSceneSP_Free"));
    }

    public void StartRaceForSelectedLevelIndex()
    {

        int levelNum = 1 + 0;

        PlayerPrefs.SetString(PlayersList.Instance.getPrefsPrefix() + "SceneIndex", "Level " + levelNum.ToString());
        PlayerPrefs.SetString(PlayersList.Instance.getPrefsPrefix() + "SelectedLevelGameObjectName", "Level " + levelNum.ToString());

        AdManager.I.DisplayInterstitial();

        StartCoroutine(LoadScene("GameSceneSP_Race"));
    }

    public void StartSpeedForSelectedLevelIndex()
    {

        int levelNum = 1 + 0;

        PlayerPrefs.SetString(PlayersList.Instance.getPrefsPrefix() + "SceneIndex", "Level " + levelNum.ToString());
        PlayerPrefs.SetString(PlayersList.Instance.getPrefsPrefix() + "SelectedLevelGameObjectName", "Level " + levelNum.ToString());

        AdManager.I.DisplayInterstitial();

        StartCoroutine(LoadScene("GameSceneSP_Speed"));
    }

    public void StartCrashForSelectedLevelIndex()
    {

        int levelNum = 1 + 0;

        PlayerPrefs.SetString(PlayersList.Instance.getPrefsPrefix() + "SceneIndex", "Level " + levelNum.ToString());
        PlayerPrefs.SetString(PlayersList.Instance.getPrefsPrefix() + "SelectedLevelGameObjectName", "Level " + levelNum.ToString());

        AdManager.I.DisplayInterstitial();

        StartCoroutine(LoadScene("GameSceneSP_Crash"));
    }

    public void StartArenaForSelectedLevelIndex()
    {

        int levelNum = 1 + 0;

        // Plain arena clears both flags, so GameManager leaves the level timer off. The non-arena
        // entries above leave these flags as they were last saved.
        PlayerPrefs.SetString(PlayersList.Instance.getPrefsPrefix() + "isSurvival", "No");
        PlayerPrefs.SetString(PlayersList.Instance.getPrefsPrefix() + "isSpecial", "No");
        PlayerPrefs.SetString(PlayersList.Instance.getPrefsPrefix() + "SceneIndex", "Level " + levelNum.ToString());
        PlayerPrefs.SetString(PlayersList.Instance.getPrefsPrefix() + "SelectedLevelGameObjectName", "Level " + levelNum.ToString());

        AdManager.I.DisplayInterstitial();

        StartCoroutine(LoadScene("GameSceneSP_Arena"));
    }

    /// <summary>
    /// Loads the scene passed in, so the caller chooses which endless arena runs.
    /// </summary>
    public void StartArenaEndlessForSelectedLevelIndex(string sceneName)
    {

        int levelNum = 1 + 0;

        PlayerPrefs.SetString(PlayersList.Instance.getPrefsPrefix() + "isSurvival", "No");
        PlayerPrefs.SetString(PlayersList.Instance.getPrefsPrefix() + "isSpecial", "No");
        PlayerPrefs.SetString(PlayersList.Instance.getPrefsPrefix() + "SceneIndex", "Level " + levelNum.ToString());
        PlayerPrefs.SetString(PlayersList.Instance.getPrefsPrefix() + "SelectedLevelGameObjectName", "Level " + levelNum.ToString());

        AdManager.I.DisplayInterstitial();

        StartCoroutine(LoadScene(sceneName));
    }

    public void StartArenaSurvival(string sceneName)
    {

        int levelNum = 1 + 0;

        // "Yes" here makes GameManager.Start enable the level's LevelTime component.
        PlayerPrefs.SetString(PlayersList.Instance.getPrefsPrefix() + "isSurvival", "Yes");
        PlayerPrefs.SetString(PlayersList.Instance.getPrefsPrefix() + "isSpecial", "No");

        PlayerPrefs.SetString(PlayersList.Instance.getPrefsPrefix() + "SceneIndex", "Level " + levelNum.ToString());
        PlayerPrefs.SetString(PlayersList.Instance.getPrefsPrefix() + "SelectedLevelGameObjectName", "Level " + levelNum.ToString());

        AdManager.I.DisplayInterstitial();

        StartCoroutine(LoadScene(sceneName));
    }

    public void StartArenaSpecial(string sceneName)
    {

        int levelNum = 1 + 0;

        PlayerPrefs.SetString(PlayersList.Instance.getPrefsPrefix() + "isSurvival", "No");
        // Special mode sets only this flag; either flag alone is enough to turn the level timer
        // on.
        PlayerPrefs.SetString(PlayersList.Instance.getPrefsPrefix() + "isSpecial", "Yes");
        
        PlayerPrefs.SetString(PlayersList.Instance.getPrefsPrefix() + "SceneIndex", "Level " + levelNum.ToString());
        PlayerPrefs.SetString(PlayersList.Instance.getPrefsPrefix() + "SelectedLevelGameObjectName", "Level " + levelNum.ToString());

        AdManager.I.DisplayInterstitial();

        StartCoroutine(LoadScene(sceneName));
    }

    IEnumerator LoadScene(string sceneName)
    {
        // The scene changes one second after the interstitial request. WaitForSeconds uses scaled
        // time, so a changed time scale stretches or shortens the wait.
        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene(sceneName);
    }

	/// <summary>
	/// Takes the leaderboard id directly instead of looking it up by selectedLevelIndex.
	/// </summary>
	public void ShowLeaderboardForEndless(string lid) {
		GPGSActions.I.ShowLeaderboard (lid);
	}
}
