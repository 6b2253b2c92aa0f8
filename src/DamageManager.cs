/*
 * Tracks how wrecked one car is, for either the player or an opponent, by counting detached parts
 * and summing deform damage against maxDamage. Start runs once: for the player it loads saved
 * upgrades and paint from PlayerPrefs under the player's prefix, and for either side it can add
 * the inspector offsets to the damage and part components. DeductPart and AddDamage are called
 * from outside. When an opponent crosses its limit, they set isDead, show fire and explosion
 * effects and destroy the car ten seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class DamageManager : MonoBehaviour {

	public bool isAI;
	public bool isDead;
	public GameObject[] parts;
	public int totalParts;
	public int detachedParts;
	public bool overrideDamageValues;
	public float minVelocity;
	public float looseForce;
	public float breakForce;
	public GameObject smokeParticle;
	public GameObject impactParticle;
	public GameObject fireParticle;
	public GameObject explodeParticle;

	[Header("Deform HP Variables")]
	public bool useDeform;
	public int maxDamage = 1000;
	public int currentDamage;
	public int damageModifierAI = 1;
	public int damageModifierPlayer = 3;

	void Start(){

		totalParts = parts.Length;
		detachedParts = 0;
		// Opponent fire and explosion effects start hidden and are shown only by a death in
		// DeductPart or AddDamage, so an AI car needs both assigned.
		if(isAI) {
			fireParticle.SetActive(false);
			explodeParticle.SetActive(false);
		}

		smokeParticle.SetActive(false);

		if(!isAI){
			// Upgrades run before the override block below, so on a non-deform car breakForce is
			// first replaced by the saved resist value and then added to each part when overrides
			// are on.
			ApplyUpgradeValues();
			int cari = PlayerPrefs.GetInt(PlayersList.Instance.getPrefsPrefix()+"CarIndex");
			// Paint is applied only once a colour has been stored for the current car index; with
			// no key the materials keep their own colour.
			if(PlayerPrefs.HasKey(PlayersList.Instance.getPrefsPrefix()+"current_color_carIndex_"+cari)){
				ApplyColorValues();
			}
		}
			

		// Offsets are added with +=, not assigned, so the component values act as a base. Only
		// opponents send RegisterOpponent, and only when this override is on.
		if(overrideDamageValues){
			if(isAI){
				VehicleDamageAI vdamage = gameObject.GetComponent<VehicleDamageAI>();
				vdamage.minVelocity += minVelocity;
				SimulatorManager.I.gameObject.SendMessage("RegisterOpponent", SendMessageOptions.DontRequireReceiver);
				foreach(GameObject p in parts){
					p.gameObject.GetComponent<DetachablePartAI>().looseForce += looseForce;
					p.gameObject.GetComponent<DetachablePartAI>().breakForce += breakForce;
				}
			}
			if(!isAI){
				EVP.VehicleDamage vdamage = gameObject.GetComponent<EVP.VehicleDamage>();
				vdamage.minVelocity += minVelocity;
				foreach(GameObject p in parts){
					p.gameObject.GetComponent<DetachablePart>().looseForce += looseForce;
					p.gameObject.GetComponent<DetachablePart>().breakForce += breakForce;
				}
			}
		}
	}

	void ApplyUpgradeValues(){
		// A missing key counts as "No", so upgrades apply unless the stored flag holds some other
		// string.
		string spec = "No";
		if(PlayerPrefs.HasKey(PlayersList.Instance.getPrefsPrefix()+"isSpecial")){
			spec = PlayerPrefs.GetString(PlayersList.Instance.getPrefsPrefix()+"isSpecial");
		}
		if(spec == "No"){
			int carIdx = 0;
			float speedValue = 0f;
			float powers = 0f;
			float resists = 0f;
			if(PlayerPrefs.HasKey(PlayersList.Instance.getPrefsPrefix()+"CarIndex")){
				carIdx = PlayerPrefs.GetInt(PlayersList.Instance.getPrefsPrefix()+"CarIndex");
			}
				
			if(PlayerPrefs.HasKey(PlayersList.Instance.getPrefsPrefix()+"SpeedValue_"+carIdx.ToString())){
				speedValue = PlayerPrefs.GetFloat(PlayersList.Instance.getPrefsPrefix()+"SpeedValue_"+carIdx.ToString());
			}
			if(PlayerPrefs.HasKey(PlayersList.Instance.getPrefsPrefix()+"ForceValue_"+carIdx.ToString())){
				powers = PlayerPrefs.GetFloat(PlayersList.Instance.getPrefsPrefix()+"ForceValue_"+carIdx.ToString());
			}
			if(PlayerPrefs.HasKey(PlayersList.Instance.getPrefsPrefix()+"ResistValue_"+carIdx.ToString())){
				resists = PlayerPrefs.GetFloat(PlayersList.Instance.getPrefsPrefix()+"ResistValue_"+carIdx.ToString());
			}
			// Speed and force are applied only as a pair; if either was never saved it stays 0 and
			// the controller keeps its inspector values.
			if(powers != 0f && speedValue != 0f){
				gameObject.GetComponent<EVP.VehicleController>().maxSpeedForward = speedValue;
				gameObject.GetComponent<EVP.VehicleController>().maxDriveForce = powers;
			}
			if(!useDeform){
				breakForce = resists;
			}
			// Example: resists 2.5 gives CeilToInt(250) = 250, so a maxDamage of 1000 becomes
			// 1250.
			if(useDeform){
				Debug.Log("Applying additional maxDamage: "+maxDamage+", + "+Mathf.CeilToInt(resists*100f));
				maxDamage += Mathf.CeilToInt(resists*100f);
			}
		}
	}

	/// <summary>
	/// Adjusts the player's car after Start. Like the override block it adds to the current values,
	/// so repeated calls accumulate.
	/// </summary>
	public void OverridePlayerValues(float vel, float looseF, float breakF){
		EVP.VehicleDamage vdamage = gameObject.GetComponent<EVP.VehicleDamage>();
		vdamage.minVelocity += vel;
		foreach(GameObject p in parts){
			p.gameObject.GetComponent<DetachablePart>().looseForce += looseF;
			p.gameObject.GetComponent<DetachablePart>().breakForce += breakF;
		}
	}

	/// <summary>
	/// Same additive scheme for an opponent, also raising engine torque and anti-roll on its AI
	/// driver.
	/// </summary>
	public void OverrideAIValues(float vel, float looseF, float breakF, float torque, float antiroll){
		VehicleDamageAI vdamage = gameObject.GetComponent<VehicleDamageAI>();
		vdamage.minVelocity += vel;
		SAICSmartAICar sai = gameObject.GetComponent<SAICSmartAICar>();
		sai.engineTorque += torque;
		sai.antiRoll += antiroll;
		foreach(GameObject p in parts){
			p.gameObject.GetComponent<DetachablePartAI>().looseForce += looseF;
			p.gameObject.GetComponent<DetachablePartAI>().breakForce += breakF;
		}
	}

	/// <summary>
	/// Each detached part also adds 50 to currentDamage, which feeds the deform health bar.
	/// </summary>
	public void DeductPart(){
		detachedParts++;
		currentDamage += 50;

		ArenaEndlessManager aem = SimulatorManager.I.GetComponent<ArenaEndlessManager>();

		// Cash is paid for every part except the last: with totalParts 8, parts one to seven pay
		// and the eighth triggers the wreck below. Nothing is paid in special mode or outside a
		// running game.
		if(detachedParts < totalParts && !isDead && isAI && GameManager.I.inGame && (aem == null || !aem.specialMode)){
			SimulatorManager.I.gameObject.SendMessage("AddCashForPartDeducted", gameObject.GetComponent<SAICSmartAICar>().partValue, SendMessageOptions.DontRequireReceiver);
		}

		if(detachedParts >= 5){
			smokeParticle.SetActive(true);
		}

		// The condition is the same as detachedParts >= totalParts, so the last detached part
		// wrecks an opponent.
		if(isAI && detachedParts > totalParts-1){
			if(aem != null && aem.specialMode) {
				StartCoroutine(DelayedKinematic());
			} else {
				StartCoroutine(DelayedKinematic());
			}
			if(isAI) {
				explodeParticle.SetActive(true);
				fireParticle.SetActive(true);
			}

			isDead = true;
			StartCoroutine(RemoveBodyDelayed());
		}
	}

	/// <summary>
	/// After five seconds the wreck stops colliding and stops being simulated; RemoveBodyDelayed
	/// destroys it at ten seconds.
	/// </summary>
	IEnumerator DelayedKinematic(){
		yield return new WaitForSeconds(5f);
		gameObject.GetComponent<Rigidbody>().detectCollisions = false;
		gameObject.GetComponent<Rigidbody>().isKinematic = true;
	}

	IEnumerator RemoveBodyDelayed(){
		yield return new WaitForSeconds(10f);
		Destroy(gameObject);
	}

	void ApplyColorValues(){
		int carIndex = PlayerPrefs.GetInt(PlayersList.Instance.getPrefsPrefix()+"CarIndex");
		string clr = PlayerPrefs.GetString(PlayersList.Instance.getPrefsPrefix()+"current_color_carIndex_"+carIndex);
		// The stored string is read as "r,g,b" floats with a dot decimal point on any locale, e.g.
		// "1,0,0" gives red. Fewer than three parts or non-numeric text throws here.
		string[] clrs = clr.Split(',');
		Color newColor = new Color(float.Parse(clrs[0], CultureInfo.InvariantCulture), (float.Parse(clrs[1], CultureInfo.InvariantCulture)), (float.Parse(clrs[2], CultureInfo.InvariantCulture)));
		// Renderers come from the mesh filters listed on VehicleDamage, so only those meshes are
		// repainted.
		Renderer[] renderers = new Renderer[gameObject.GetComponent<EVP.VehicleDamage>().meshes.Length];
		int i = 0;
		foreach(MeshFilter m in gameObject.GetComponent<EVP.VehicleDamage>().meshes){
			renderers[i] = m.gameObject.GetComponent<MeshRenderer>();
			i++;
		}

		if(renderers.Length > 0){
			foreach(MeshRenderer m in renderers){ 
				foreach(Material mt in m.materials){
					// Only materials using this shader change; other materials on the same
					// renderer keep their colour.
					if(mt.shader.name == "3DAutosports/Car Paint"){
						mt.SetColor("_Color", newColor);
					}
				}
			}
		}
	}

	/// <summary>
	/// Player damage is multiplied by damageModifierPlayer (3 by default, so a hit of 40 adds 120)
	/// and opponent damage by damageModifierAI.
	/// </summary>
	public void AddDamage(int amount){
		ArenaEndlessManager aem = SimulatorManager.I.GetComponent<ArenaEndlessManager>();
		if(!isAI){
			currentDamage += Mathf.CeilToInt(amount*damageModifierPlayer);
		}
		if(isAI){
			currentDamage += amount*damageModifierAI;
		}

		// Only opponents outside special mode are wrecked here; the player's currentDamage rises
		// with no effect in this class. Unlike DeductPart, the body freezes at once and the AI
		// loses control and its waypoint.
		if(currentDamage >= maxDamage && isAI && (aem == null || !aem.specialMode)){
			gameObject.GetComponent<SAICSmartAICar>().canControl = false;
			gameObject.GetComponent<SAICSmartAICar>().waypoint = null;
			gameObject.GetComponent<SAICSmartAICar>().brakeOnEnd = true;
			gameObject.GetComponent<Rigidbody>().detectCollisions = false;
			gameObject.GetComponent<Rigidbody>().isKinematic = true;
			if(isAI) {
				explodeParticle.SetActive(true);
				fireParticle.SetActive(true);
			}

			isDead = true;
			StartCoroutine(RemoveBodyDelayed());
		}
	}
}
