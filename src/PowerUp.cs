/*
 * An arena pickup, placed and respawned by PowerUpManager. When the player's car enters it, it
 * sends its kind's message to the SimulatorManager object, where PowerUpManager answers it.
 */
using UnityEngine;

public class PowerUp : MonoBehaviour {

	public bool isCoin;
	public bool giveHealth;
	public bool giveBoost;
	public bool explode;
	public bool giveStrength;

	[Header("Coin Variables")]
	public int coinValue;

	void OnTriggerEnter (Collider col) {
		if (col.transform.root.tag != "Player") {
			return;
		}

		if (isCoin) {
			SimulatorManager.I.gameObject.SendMessage ("CoinCollected", gameObject, SendMessageOptions.DontRequireReceiver);
		}

		if (giveHealth) {
			SimulatorManager.I.gameObject.SendMessage ("RepairPowerUp", gameObject, SendMessageOptions.DontRequireReceiver);
		}

		if (giveBoost) {
			SimulatorManager.I.gameObject.SendMessage ("BoostPowerUp", gameObject, SendMessageOptions.DontRequireReceiver);
		}

		if (explode) {
			SimulatorManager.I.gameObject.SendMessage ("ExplosionPowerUp", gameObject, SendMessageOptions.DontRequireReceiver);
		}

		if (giveStrength) {
			SimulatorManager.I.gameObject.SendMessage ("StrengthPowerUp", gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}
