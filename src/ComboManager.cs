/*
 * Tracks crash combos. RecordHit groups hits that come within timeStepMax of the previous hit into
 * partHitList and sets isCrashing, and RecordDamage adds amounts to lastComboDamage. While the
 * game is not paused, Update closes a combo once half of timeStepMax passes without a hit and
 * appends its total to comboDamages. It also halves the time scale and shows the slow-motion
 * camera while a combo runs. The best combo is displayed, and its background turns green when it
 * beats the level's stored best score.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Linq; //This was needed to request MAX of a collection

public class ComboManager : MonoBehaviour
{

    public float timeStepMax;
    public float lastHitTime;
    public float lastComboTime;
    public string[] partHitList;
    public string[] tempList;
    public int listStartingSize;
    public bool isCrashing;
    public GameObject crashSloMoCam;
	public GameObject maxDamageLabel;
	public float[] comboDamages;
	public float lastComboDamage;
	Text damageAmountUI;
	Image damageBg;
	float levelScore;
    // Use this for initialization
    void Start ()
    {
        crashSloMoCam.gameObject.SetActive(false);
		damageAmountUI = maxDamageLabel.GetComponentInChildren<Text> ();
		damageBg = maxDamageLabel.GetComponentInChildren<Image> ();
		damageBg.color = Color.red;
		levelScore = SimulatorManager.I.currentActiveLevel.gameObject.GetComponent<LevelScore> ().bestScore;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (TimeManager.I.isGamePaused)
            return;

        // With timeStepMax 2, a combo closes 1 s on the timer after its last hit.
        if (isCrashing && TimeManager.I.timer - lastComboTime > timeStepMax / 2)
        {
            isCrashing = false;

				// Both branches grow comboDamages by one slot and put the finished total last. The
				// copy through ctemp keeps the earlier totals.
				if (comboDamages.Length > 0) {
					
				float[] ctemp = new float[comboDamages.Length];
				int cc = 0;
				foreach (float f in comboDamages) {
					ctemp [cc] = f;
					cc++;
				}

				comboDamages = new float[ctemp.Length + 1];
				int c3 = 0;
				foreach (float part in ctemp) {
					comboDamages [c3] = part;
					c3++;
				}
					comboDamages[comboDamages.Length-1] = lastComboDamage;
				}else{
					comboDamages = new float[comboDamages.Length + 1];
					comboDamages[comboDamages.Length-1] = lastComboDamage;
				}

				lastComboDamage = 0;
        }

        if(isCrashing == true)
        {
            // The slow motion is relative to the global time scale, so a global scale of 1 runs
            // the combo at 0.5.
            Time.timeScale = GameManager.I.globalTimeScale / 2;
            crashSloMoCam.gameObject.SetActive(true);
        }
        else
        {
            Time.timeScale = GameManager.I.globalTimeScale;
            crashSloMoCam.gameObject.SetActive(false);
        }

		if (comboDamages.Length != 0) {
			damageAmountUI.text = "Max Combo Damage: $"+comboDamages.Max ().ToString();

			//if more than current record, z turn window green
			if (comboDamages.Max () > levelScore) {
				damageBg.color = Color.green;
			}
		}
		
    }

    public void RecordHit ( string partName )
    {
        // Reset Timer
        
        lastHitTime = TimeManager.I.timer;

        // A hit within timeStepMax of the last hit extends the combo. Otherwise the list restarts
        // with only this part. Both paths move lastComboTime to this hit, so the window always
        // counts from the latest hit.
        if (TimeManager.I.timer - lastComboTime < timeStepMax)
        {
            // combo time
            if ( isCrashing == false)
            {
                // Start crash
                isCrashing = true;
            }
            // Cumulative hit
            tempList = new string[partHitList.Length + 1];
            int c1 = 0;
            foreach (string s in partHitList)
            {
                tempList[c1] = s;
                c1++;
            }
            tempList[tempList.Length - 1] = partName; // add temp into first list

            partHitList = new string[tempList.Length]; // reconfigure first list
            int c3 = 0;
            foreach (string s in tempList)
            {
                partHitList[c3] = s;
                c3++;
            }
            tempList = new string[0]; // wipe the temp list
            
            lastComboTime = lastHitTime;
        }
        else
        {
            lastComboTime = lastHitTime;
            partHitList = new string[1];
            partHitList[0] = partName; 
        }
       
    }

	public void RecordDamage (float amount)
	{
		// Zero amounts are skipped, so no "+ $0" label appears.
		if(amount != 0){
		lastComboDamage += amount;

		StartCoroutine (ShowPointsLabel (amount));

		}

	}

	public void AllGrounded ()
	{
	}

	IEnumerator ShowPointsLabel(float amount)
	{
		MenuHandlerGameplay.Instance.lostPointsLabel.GetComponentInChildren<Text> ().text = "+ $"+amount.ToString();
		MenuHandlerGameplay.Instance.lostPointsLabel.SetActive (true);
		yield return new WaitForSeconds (1f);
		MenuHandlerGameplay.Instance.lostPointsLabel.SetActive (false);
	}
    IEnumerator SloMoOff()
    {
        yield return new WaitForSeconds(timeStepMax/2);
        isCrashing = false;
    }
}
