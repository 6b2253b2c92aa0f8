/*
 * Stand-in for the weapon pack (cs*): a gun. Each WeaponFire shoots one Bullet from every child of
 * FirePoint, at that child's position and rotation, and counts one round in BulletAmmo, the rounds
 * fired since the last reload. When BulletAmmo reaches MaxBulletAmmo the gun reloads: ReloadDelay
 * starts at MaxReloadDelayTime, counts down in Update and at zero BulletAmmo is back to 0; the gun
 * does not fire meanwhile. With isPooling the shots are the pooledBullets, taken in turn, instead
 * of new clones. A shot lasts three seconds: a clone is then destroyed, a pooled bullet put away
 * (deactivated).
 */
using System.Collections;
using UnityEngine;

public class csGun : MonoBehaviour {

	public Transform Bullet;
	public Transform FirePoint;
	public int BulletAmmo;
	public int MaxBulletAmmo = 30;
	public float ReloadDelay;
	public float MaxReloadDelayTime = 2f;
	public bool isPooling;
	public Transform[] pooledBullets = new Transform[0];

	const float BulletLifeTime = 3f;
	int nextPooledBullet;

	void Update () {
		if (ReloadDelay > 0) {
			ReloadDelay -= Time.deltaTime;
			if (ReloadDelay <= 0) {
				ReloadDelay = 0;
				BulletAmmo = 0;
			}
		}
	}

	public void WeaponFire () {
		if (ReloadDelay > 0)
			return;

		foreach (Transform point in FirePoint) {
			Shoot(point);
		}

		BulletAmmo++;
		if (BulletAmmo >= MaxBulletAmmo)
			ReloadDelay = MaxReloadDelayTime;
	}

	void Shoot (Transform point) {
		if (isPooling && pooledBullets.Length > 0) {
			Transform shot = pooledBullets[nextPooledBullet];
			nextPooledBullet = (nextPooledBullet + 1) % pooledBullets.Length;

			shot.parent = null;
			shot.position = point.position;
			shot.rotation = point.rotation;
			shot.gameObject.SetActive(true);
			StartCoroutine(PutAway(shot));
		} else {
			Transform shot = Instantiate(Bullet, point.position, point.rotation);
			shot.gameObject.SetActive(true);
			Destroy(shot.gameObject, BulletLifeTime);
		}
	}

	IEnumerator PutAway (Transform shot) {
		yield return new WaitForSeconds(BulletLifeTime);
		shot.gameObject.SetActive(false);
	}
}
