/*
 * Fills this object's Text with the end-of-round result. In a parking level it shows failure if
 * the level ended by bumps and success otherwise. Elsewhere it works out this round's score from
 * whichever mode manager exists and compares it with the stored best.
 */
using UnityEngine;
using UnityEngine.UI;

public class HighScoreInfo : MonoBehaviour {

    public Text highScoreAlert;
    int roundGameScore;
    int thisRoundScore;

    // Use this for initialization
    void Start () {

        if(SpeedParkingManager.Instance){
            if(SpeedParkingManager.Instance.endByBumps){
                gameObject.GetComponent<Text>().text = "Too many bumps :/";
                highScoreAlert.text = "Please try again...";
                highScoreAlert.gameObject.SetActive(true);
            } else {
                gameObject.GetComponent<Text>().text = "Congratulations!";
                highScoreAlert.text = "Next level unlocked!";
                highScoreAlert.gameObject.SetActive(true);
            }
        } else {
            // Only the first matching manager counts: arena total damage, 100 per dead opponent in
            // the FPS mode (3 gives 300), or highway distance plus 100 per hit, truncated (523.7
            // and 3 hits give 823).
            int thisRoundTotal = 0;
            if(SimulatorManager.I.gameObject.GetComponent<VoxelArenaManager>() != null) { 
                VoxelArenaManager vam = SimulatorManager.I.gameObject.GetComponent<VoxelArenaManager>();
                thisRoundTotal = vam.totalDamage;
            } else if(SimulatorManager.I.gameObject.GetComponent<VoxelFpsManager>() != null) {
                thisRoundTotal = (VoxelFpsManager.Instance.deadOpponentCount * 100);
            } else if(HighwayManager.I) {
                thisRoundTotal = (int)(HighwayManager.I.distancePassed + (HighwayManager.I.charsHit*100));
            }

            // A missing key reads as 0, so the first scored round always shows as a new high. This
            // class only reads the best value and never writes it.
            roundGameScore = PlayerPrefs.GetInt(PlayersList.Instance.getPrefsPrefix()+"BestRoundCash");

            // A tie also counts as a new high score.
            if(thisRoundTotal >= roundGameScore){
                gameObject.GetComponent<Text>().text = "Best so far: $"+thisRoundTotal.ToString();
                highScoreAlert.text = "NEW HIGH SCORE!";
                highScoreAlert.gameObject.SetActive(true);
            } else {
                gameObject.GetComponent<Text>().text = "Best so far: $"+roundGameScore.ToString();
                highScoreAlert.text = "NEW HIGH SCORE!";
                highScoreAlert.gameObject.SetActive(false);
            }
        }

	}
}
