/*
 * Marks a tank arena. The player's Turret_CS registers itself as tankTurret and takes lookPad as
 * its aiming pad. EndTankGame stops the player's turret.
 */
using UnityEngine;

public class TankArenaManager : MonoBehaviour {

	private static TankArenaManager _Instance;

	public static TankArenaManager Instance {
		get {
			if(_Instance == null){
				_Instance = FindObjectOfType<TankArenaManager> ();
			}
			return _Instance;
		}
	}

	public Turret_CS tankTurret;
	public FP_Lookpad lookPad;

	public void EndTankGame () {
		if (this.tankTurret != null) {
			this.tankTurret.enabled = false;
		}
	}
}
