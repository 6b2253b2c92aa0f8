/*
 * On Start writes one achievement label, such as "Earn Score: 1,000", into the child Text.
 * selectedAchievement picks the threshold array and achievementIndex picks the tier.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementUI : MonoBehaviour {

	public enum Achievement {Score, Coins, Rings, Crashes};
	public Achievement selectedAchievement;
	/// <summary>
	/// Must be within the length of the chosen AchievementManager array.
	/// </summary>
	public int achievementIndex;
	void Start () {

		Text achievementText = GetComponentInChildren<Text>();
		string setValue = string.Empty;
		string prefix = string.Empty;

		// score part
		if (selectedAchievement == Achievement.Score) {
			// "N0" adds group separators and no decimals, so 25000 shows as 25,000 under an
			// English culture.
			setValue = AchievementManager.I.earnScoreData[achievementIndex].ToString("N0");
			prefix = "Earn Score: ";
		}

		// coin part
		if (selectedAchievement == Achievement.Coins) {
			setValue = AchievementManager.I.collectCoinsData[achievementIndex].ToString("N0");
			prefix = "Collect Coins: ";
		}

		// rings part
		if (selectedAchievement == Achievement.Rings) {
			setValue = AchievementManager.I.passRingsData[achievementIndex].ToString("N0");
			prefix = "Pass Rings: ";
		}

		// crashes part
		if (selectedAchievement == Achievement.Crashes) {
			setValue = AchievementManager.I.crashesData[achievementIndex].ToString("N0");
			prefix = "Crash Heli: ";
		}
		
		achievementText.text = prefix + setValue;

	}
}
