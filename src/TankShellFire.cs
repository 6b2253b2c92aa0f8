using UnityEngine;

public class TankShellFire : MonoBehaviour {

	public GameObject Projectile;
	public Transform Launcher;
	public double ReloadTime = 1;
	bool Ready;
	double ReloadTimed;
	public float shellForce = 10000;		// Force the shell is fired with

	Turret_CS t;							// Used to determine if user is manually driving player tank or if CPU is doing it

	[Header("Effects")]
	public GameObject smokeEffect;

	// Use this for initialization
	void Start () {
		t = this.gameObject.GetComponent<Turret_CS>();
		ReloadTimed = 0.0;
	}

	// Update is called once per frame
	void Update () {

		CheckReload ();

		if (t != null) {
			if (t.isPlayer) {				
				if (Input.GetKeyDown (KeyCode.G)) {
					FireProjectile ();
				}
			}
		}

		if (!Ready) {
			ReloadTimed += Time.deltaTime;
		}

	}
	// Projectile go higher based on force
	public void FireProjectile () {
		if (!Ready) {
			return;
		}
		Ready = false;
		if (GameManager.I.shakeWhenFire && GameManager.I.vcc.GetComponent<CameraPerlinShake>()) {
			GameManager.I.vcc.GetComponent<CameraPerlinShake> ().ShakeBaby (0.5f);
		}
		smokeEffect.GetComponent<ParticleSystem> ().Play ();
		smokeEffect.GetComponent<AudioSource> ().PlayOneShot (smokeEffect.GetComponent<AudioSource> ().clip);
		GameObject Go = GameObject.Instantiate(Projectile, Launcher.transform.position,Launcher.transform.rotation);
		Go.GetComponent<Rigidbody> ().AddForce (Go.transform.forward * shellForce,
			ForceMode.Impulse);
	}

	void CheckReload () {
		if (ReloadTimed>ReloadTime) {
			ReloadTimed = 0;
			Ready = true;
		}
	}


}
