/*
 * When an enemy's root hits this collider, the player loses that enemy's Wander attack damage and
 * the enemy dies through EnemyDied.
 */
using UnityEngine;

public class ZombieEndLine : MonoBehaviour {
	
	
	void OnCollisionEnter(Collision col){
		if(col.gameObject.transform.root.GetComponent<VoxelEnemy>() != null){
			Wander wander = col.gameObject.transform.root.GetComponent<Wander>();
			VoxelFpsManager.Instance.DamagePlayer(wander.attackDamage);
			
			VoxelEnemy enemy = col.gameObject.transform.root.GetComponent<VoxelEnemy>();
			enemy.EnemyDied();
		}


	}
}
