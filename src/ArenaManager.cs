/*
 * Runs a fixed arena with three opponents. After half a second, PrepareValues sizes each
 * opponent's slider and the player's slider to their part counts. Update then shows the parts that
 * remain, counts each opponent death once, and ends the game. The player wins when all three
 * opponents are dead and fails after losing more than ten parts.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ArenaManager : MonoBehaviour {

	public DamageManager ai1;
	public DamageManager ai2;
	public DamageManager ai3;
	public DamageManager player;
	public Slider ai1slider;
	public Slider ai2slider;
	public Slider ai3slider;
	public Slider playerSlider;
	public int total1;
	public int total2;
	public int total3;
	public int totalDead = 0;
	public GameObject notificationLabel;
	public bool overridePlayerData;
	public float velocityAdd;
	public float looseAdd;
	public float breakAdd;


	void Start ()
	{
		StartCoroutine(PrepareValues());
		StartCoroutine (OverridePlayerValues ());
	}

	IEnumerator OverridePlayerValues ()
	{
		yield return new WaitForSeconds(.5f);
		if (overridePlayerData) {
			player.GetComponent<DamageManager> ().OverridePlayerValues (velocityAdd, looseAdd, breakAdd);
		}
	}

	IEnumerator PrepareValues()
	{
		yield return new WaitForSeconds(.5f);
	
			// The player is looked up here, after the same delay that OverridePlayerValues uses.
			player = GameManager.I.playerObject.GetComponent<DamageManager>();

			total1 = ai1.totalParts;
			total2 = ai2.totalParts;
			total3 = ai3.totalParts;
			ai1slider.maxValue = total1;
			ai2slider.maxValue = total2;
			ai3slider.maxValue = total3;	
			ai1slider.value = total1;
			ai2slider.value = total2;
			ai3slider.value = total3;

			int totalPlayerParts = player.totalParts;
			playerSlider.maxValue = totalPlayerParts;
			playerSlider.value = totalPlayerParts;
	}	
	
	void Update ()
	{
		if (GameManager.I.inGame) {

			// ai 1 parts update
			if (!ai1.isDead) {
				ai1slider.value = (total1 - ai1.detachedParts);
			}
			// ai 2 parts update
			if (!ai2.isDead) {
				ai2slider.value = (total2 - ai2.detachedParts);
			}
			// ai 3 parts update
			if (!ai3.isDead) {
				ai3slider.value = (total3 - ai3.detachedParts);
			}




			// ai 1 detachment display detect
			if (ai1.isDead && ai1slider.isActiveAndEnabled) {
				totalDead++;
				StartCoroutine(ShowDeadLabel ());
				ai1slider.gameObject.SetActive (false);
			}
			// ai 2 detachment display detect
			if (ai2.isDead && ai2slider.isActiveAndEnabled) {
				totalDead++;
				ai2slider.gameObject.SetActive (false);
				StartCoroutine(ShowDeadLabel ());
			}
			// ai 3 detachment display detect
			if (ai3.isDead && ai3slider.isActiveAndEnabled) {
				totalDead++;
				ai3slider.gameObject.SetActive (false);
				StartCoroutine(ShowDeadLabel ());
			}

			// player damage mechanics


			int totalPlayerParts = player.totalParts;
			playerSlider.value = (totalPlayerParts - player.detachedParts);

			//win condition if player survives + all opponennts down
			if (totalDead == 3) {
				GameManager.I.EndGame ("Win");
				this.gameObject.SetActive (false);
			}

			//lose condition if player destroyed all parts
			if (player.detachedParts > 10) {
				GameManager.I.EndGame ("Fail");
				this.gameObject.SetActive (false);
			}
		}
	}

	IEnumerator ShowDeadLabel( )
	{
		notificationLabel.gameObject.GetComponentInChildren<Text>().text = "Opponent crushed!!!";
		notificationLabel.SetActive(true);
		yield return new WaitForSeconds(1f);
		notificationLabel.SetActive(false);
	}
}
