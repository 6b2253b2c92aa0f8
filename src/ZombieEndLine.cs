using UnityEngine;

public class ZombieEndLine : MonoBehaviour {
	
	
	void OnCollisionEnter(Collision col){
		if(col.gameObject.transform.root.GetComponent<VoxelEnemy>() != null){
			Wander ww = col.gameObject.transform.root.GetComponent<Wander>();
			VoxelFpsManager.Instance.DamagePlayer(ww.attackDamage);
			
			VoxelEnemy iz = col.gameObject.transform.root.GetComponent<VoxelEnemy>();
			iz.EnemyDied();
		}


	}
}
