/*
 * Each late frame during play, writes a racer's lap time into its time label as two-digit minutes
 * and seconds. It reads the player's entry or the opponent at playerIndex from RacingManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class PositionLabel : MonoBehaviour
{
    public bool useLabel;
    public int playerIndex;
    public bool isPlayer;

    private RacingManager rm;

    public Text numLabel;
    public Text nameLabel;
    public Text timeLabel;


    void Start()
    {
        rm = RacingManager.Instance;
    }

    void LateUpdate()
    {
        if (!GameManager.I.inGame || !useLabel)
        {
            return;
        }

        if (!isPlayer)
        {
            // Whole minutes, then the remaining seconds truncated, e.g. lapTime 125.7 gives 2 and
            // 5, shown as "02:05".
            int iMinutes = Mathf.FloorToInt(rm.racingOpponents[playerIndex].lapTime / 60F);
            int iSeconds = Mathf.FloorToInt(rm.racingOpponents[playerIndex].lapTime - iMinutes * 60);
            string sTime = string.Format("{0:00}:{1:00}", iMinutes, iSeconds);
            timeLabel.text = sTime;
        }
        else
        {
            int iMinutes = Mathf.FloorToInt(rm.player.lapTime / 60F);
            int iSeconds = Mathf.FloorToInt(rm.player.lapTime - iMinutes * 60);
            string sTime = string.Format("{0:00}:{1:00}", iMinutes, iSeconds);
            timeLabel.text = sTime;
        }
    }
}
