/*
 * Holds the health and per-hit damage values that MenuHeliInfo and StarBar read.
 */
using UnityEngine;

public class PlayerHealth : MonoBehaviour {

	public float currentHealth = 0;
	public float damagePerHit;

	void Start () 
	{

	}
	
	
}
