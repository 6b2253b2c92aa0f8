/*
 * On Start swaps this Image to onSprite when the tier of the parent AchievementUI has been
 * reached. That is judged by the matching count in AchievementManager. An Image here and an
 * AchievementUI on this object or a parent are required.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementUnlockedBG : MonoBehaviour {
	
	Image sprite;
	public Sprite onSprite;
	/// <summary>
	/// Captures the sprite assigned in the editor.
	/// </summary>
	Sprite offSprite;
	bool unlocked = false;
	// Use this for initialization
	void Start () {
		if (unlocked) {
			unlocked = false;
		}
		sprite = GetComponent<Image>();
		if (offSprite == null) {
			offSprite = sprite.sprite;
		}

		AchievementUI ui = GetComponentInParent<AchievementUI>();

		if (ui.selectedAchievement == AchievementUI.Achievement.Score) {
			// The comparison is strict: with a count of 2, tiers 0 and 1 unlock but tier 2
			// doesn't.
			if (AchievementManager.I.earnScoreDataIndex > ui.achievementIndex) {
				unlocked = true;
				sprite.sprite = onSprite;
			}
		}

		if (ui.selectedAchievement == AchievementUI.Achievement.Coins) {
			if (AchievementManager.I.collectCoinsDataIndex > ui.achievementIndex) {
				unlocked = true;
				sprite.sprite = onSprite;
			}
		}

		if (ui.selectedAchievement == AchievementUI.Achievement.Rings) {
			if (AchievementManager.I.passRingsDataIndex > ui.achievementIndex) {
				unlocked = true;
				sprite.sprite = onSprite;
			}
		}

		if (ui.selectedAchievement == AchievementUI.Achievement.Crashes) {
			if (AchievementManager.I.crashesDataIndex > ui.achievementIndex) {
				unlocked = true;
				sprite.sprite = onSprite;
			}
		}

	}

}
