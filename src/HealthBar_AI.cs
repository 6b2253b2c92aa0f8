/*
 * Drives an opponent's health slider from a DamageManager on the parent object or from a
 * VoxelDamageManager, and reports the opponent's death once before hiding itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HealthBar_AI : MonoBehaviour {

	public DamageManager ai;
	public VoxelDamageManager vdm;
	public Slider aislider;
	public bool useDeform;
	public int totalAIParts;
	public bool isDead;
	public bool isVoxel = true;

	void Start () {
		if(!isVoxel){
			ai = transform.parent.GetComponent<DamageManager>();
			useDeform = ai.useDeform;//Deform
			StartCoroutine(PrepareAI());
		}
		if(isVoxel){
			StartCoroutine(PrepareVoxel());
		}

		isDead = false;
	}

	IEnumerator PrepareAI(){
		// The short delay lets DamageManager.Start fill totalParts before it is read.
		yield return new WaitForSeconds(0.3f);
		totalAIParts = ai.totalParts;

		if(!useDeform){//Deform
			aislider.maxValue = totalAIParts;
			aislider.value = totalAIParts;
		}
		
		if(useDeform){//Deform
			aislider.maxValue = ai.maxDamage; 
			aislider.value = ai.maxDamage;
		}
	}

	IEnumerator PrepareVoxel(){
		yield return new WaitForSeconds(1f);
		aislider.maxValue = vdm.totalHP;
		aislider.value = vdm.totalHP;
	}

	void Update () {
		if(GameManager.I.inGame){
			if(!isVoxel){
				if(!ai.isDead){
					if(!useDeform){//Deform
						// Part mode shows the parts still attached; deform mode shows maxDamage
						// minus currentDamage.
						aislider.value = totalAIParts - ai.detachedParts;
					}
					if(useDeform){//Deform
						aislider.value = ai.maxDamage - ai.currentDamage;
					}
				} else {
					Debug.Log("AI DIED???");
					// Deactivating right after reporting stops Update, so AI_Died is called only
					// once.
					SimulatorManager.I.gameObject.GetComponent<ArenaEndlessManager>().AI_Died(ai.gameObject);
					gameObject.SetActive(false);
				}
			}
			if(isVoxel){
				aislider.value = vdm.totalHP - vdm.destroyedChunks;
				// At zero or below the voxel opponent counts as dead, and disabling the bar makes
				// AIisDead run once.
				if(aislider.value <= 0){
					aislider.value = 0;
					vdm.AIisDead();
					gameObject.SetActive(false);
				}
			}
		}
	}
}
