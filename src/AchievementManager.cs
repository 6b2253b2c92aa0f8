/*
 * Singleton holding each achievement kind's goal thresholds. On Start it loads, from PlayerPrefs,
 * how many score, coin and ring goals have been reached. The static prefix methods supply the
 * keys, and the get/set pairs read and write the counts. AchievementUI and AchievementUnlockedBG
 * read these arrays and counts through I.
 */
using UnityEngine;

public class AchievementManager : ALRORIOSingleton<AchievementManager> {

	[Header ("Achievements Data")]
	public int[] earnScoreData;
	public int[] collectCoinsData;
	public int[] passRingsData;
	public int[] crashesData;

	[Header ("Debug Data")]
	public int earnScoreDataIndex = 0;
	public int collectCoinsDataIndex = 0;
	public int passRingsDataIndex = 0;
	public int crashesDataIndex = 0;

    // Achievements prefixes
    public static string earnScorePrefIndex () {
        return "_earnScore_";
    }
    public static string collectCoinsPrefIndex () {
        return "_collectCoins_";
    }
    public static string passRingsPrefIndex () {
        return "_passRings_";
    }
    public static string crashesPrefIndex () {
        return "_crashes_";
    }

    // Earn Score
    public int getEarnScorePrefDataIndex() {
        // A missing key reads as 0, meaning no tier reached.
        return PlayerPrefs.GetInt(earnScorePrefIndex());
    }
    public void setEarnScorePrefDataIndex(int newIndex) {
        PlayerPrefs.SetInt(earnScorePrefIndex(), newIndex);
    }
    // Collect Coins
    public int getCollectCoinsPrefDataIndex() {
        return PlayerPrefs.GetInt(collectCoinsPrefIndex());
    }
    public void setCollectCoinsPrefDataIndex(int newIndex) {
        PlayerPrefs.SetInt(collectCoinsPrefIndex(), newIndex);
    }
    // Pass Rings
    public int getPassRingsPrefDataIndex() {
        return PlayerPrefs.GetInt(passRingsPrefIndex());
    }
    public void setPassRingsPrefDataIndex(int newIndex) {
        PlayerPrefs.SetInt(passRingsPrefIndex(), newIndex);
    }

    /// <summary>
    /// crashesDataIndex is not loaded here and keeps its inspector value.
    /// </summary>
    void Start() {
        earnScoreDataIndex = getEarnScorePrefDataIndex();
		collectCoinsDataIndex = getCollectCoinsPrefDataIndex();
		passRingsDataIndex = getPassRingsPrefDataIndex();
    }

	void Update () {
	}
}
