/*
 * Turns a tank turret toward a target and angles its gun toward it, and lets AI turrets fire at
 * the player. The turret yaws and the gun pitches, each limited to degrees per second. Start
 * decides player versus AI from the root tag, caches the rest rotations and, in scenes past build
 * index 1, schedules a target search every 2 s. Player turrets seek the closest live AI enemy, and
 * AI turrets seek the player. Update tracks the target, or returns to the rest pose when there is
 * none. Firing hands off to EndFiring, which sets isCooling, and the timer clears it again after
 * timerLimit.
 */
using System;
using UnityEngine;
using System.Collections;

public class Turret_CS : MonoBehaviour
{
	// ============= UTILITIES FOR FPS/3rd Person Tanks =============
	[Header("Manual FPS/3rd Settings")]
	public bool isFps = false;
	public TA_Inputs tankInput;
	public GameObject mainCam;
	public GameObject uiCam;
	public GameObject uiCanvas;

	// =============== UTILITIES FOR THIRD PERSON CONTROLS ===============
	[Header("Manual Settings")]
	bool isManual = false;
	bool useRayCastShot = false;
	public LayerMask layerMask;
	FP_Input playerInput;
	float InputX;
	float InputY;
	Vector2 lookAt = Vector2.zero;

	float Smooth = 10f;
	public float LookSensitivity = 2f;
	public float ShootSensitivity = 1f;
	float sensitivity;

	[Range(-5f, -90f)]
	public float minimumY = -60F;
	[Range(30f, 90f)]
	public float maximumY = 60F;
	public float rotationY = 0F;
	public GameObject crosshair;
	public bool isResetting = false;

	[Header("Auto Settings")]
	public bool isLaser = false;
	public Transform target = null;
	public Transform gun;
	public float turretDegreesPerSecond = 45.0f;
	public float gunDegreesPerSecond = 45.0f;
	public float maxGunAngle = 45.0f;
	public float timerLimit = 1.0f;
	public float laserShotDuration = 1.5f;
	public float maxTargetingDistance = 40f;
	Quaternion qTurret;
	Quaternion qGun;
	Quaternion qGunStart;
	Quaternion qGunCache;
	Quaternion qTurretCache;
	Transform trans;
	ArenaEndlessManager aem;
	VoxelArenaManager vam;
	VoxelDamageManager vdm;

	public bool isPlayer = true;
	public bool canSeek = true;

	public float timer = 0f;
	public bool isCooling = false;
	public bool finishedCooling = false;
	PlayerHandler ph;
	GameObject crossHair;
	public float currentTargetDistance;

	GameObject playerObject;

	//These are for AI
	csGun aiGun;
	csLaserFireController aiLaser;
	TankShellFire tsf;

	RaycastHit hit;
	string hitTag;

	string isItSpecial;
	Vector3 aiAimOffset;

	void Start() {
	    timer = 0f;
	    isCooling = false;
	    trans = transform;
	    // Reference pose for the maxGunAngle check in Update.
	    qGunStart = gun.transform.localRotation;
	    vdm = trans.root.GetComponent<VoxelDamageManager>();

	    if (ph == null) {
		ph = trans.root.GetComponent<PlayerHandler>();
	    }

	    Transform root = trans.root.transform;
	    // The root object's tag alone decides whether this turret acts for the player or for AI.
	    if (root.tag == "Player") {
		isPlayer = true;
	    }
	    else {
		isPlayer = false;
	    }

	    // A stored value of "No" raises both turn rates to 270 degrees per second below.
	    isItSpecial = PlayerPrefs.GetString(PlayersList.Instance.getPrefsPrefix() + "isSpecial");

	    //We have this test because we don't want to go through this in the garage
	    if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex > 1) {
		vam = SimulatorManager.I.GetComponent<VoxelArenaManager>();

		playerObject = GameManager.I.playerObject;

		//are we controlled by the person or is it AI?
		if (!isFps)
		{
		    // AI weapons are looked up on direct children of "Turret" tagged TurretUpper: csGun
		    // for guns, the laser controller for lasers. If several match, the last one wins.
		    Transform turretObject = gameObject.transform.FindChild("Turret").transform;
		    foreach (Transform part in turretObject)
		    {
			if (part.tag == "TurretUpper" && !isLaser)
			{
			    aiGun = part.gameObject.GetComponent<csGun>();
			}
			if (part.tag == "TurretUpper" && isLaser)
			{
			    aiLaser = part.gameObject.GetComponent<csLaserFireController>();
			}
		    }
		}

		//repeated invoking to free up resources
		if (isPlayer) {
		    // The first call comes after 2 s, so target stays null until then.
		    InvokeRepeating("FindClosestTarget", 2f, 2f);
		}
		else {
		    InvokeRepeating("FindPlayerTarget", 2f, 2f);
		}
	    }
	    //caches for not lerping
	    qGunCache = gun.transform.localRotation;
	    qTurretCache = trans.localRotation;

	    if (isItSpecial == "No") {
		//these serve as handicaps for the player since the AI seeks a specific player
		//target
		turretDegreesPerSecond = 270f;
		gunDegreesPerSecond = 270f;
	    }

	    //Specifically for the Manual Mode
	    if (TankArenaManager.Instance != null) {
		if (isPlayer) {
		    TankArenaManager.Instance.tankTurret = this;
		}

		if (transform.root.GetComponent<SAICSmartAICar>() != null && transform.root.GetComponent<SAICSmartAICar>().isTank) {
		    transform.root.GetComponent<SAICSmartAICar>().SetTankTurret(this);
		}

		if (isManual) {
		    playerInput.mobileInputs.lookPad = TankArenaManager.Instance.lookPad;
		}
	    }

	    tsf = gameObject.GetComponent<TankShellFire>();
	}

	void Update() {
	    if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex <= 1) {
		return;
	    }
	    if (isManual) {
		//if not mobile, use mouse
		if (!playerInput.UseMobileInput) {
		    InputX = Input.GetAxis("Mouse X") * 10f;
		    InputY = Input.GetAxis("Mouse Y") * 10f;
		}
		else if (playerInput.UseMobileInput) {
		    InputX = playerInput.LookInput().x + playerInput.ShotInput().x;
		    InputY = playerInput.LookInput().y + playerInput.ShotInput().y;
		}

		if (InputX != 0 || InputY != 0) {
		    sensitivity = playerInput.Shoot() ? ShootSensitivity : LookSensitivity;
		    // Smoothing factor Smooth*deltaTime: at 60 fps it is about 0.167, so lookAt covers a
		    // sixth of the gap to the input each frame.
		    lookAt.x = Mathf.Lerp(lookAt.x, InputX, Smooth * Time.deltaTime);
		    lookAt.y = Mathf.Lerp(lookAt.y, InputY, Smooth * Time.deltaTime);

		    Debug.DrawRay(gun.position, gun.forward * maxTargetingDistance);

		    // With sensitivity 2 the multiplier is 0.2. Pitch accumulates in rotationY, is clamped
		    // (default -60..60) and is applied negated as the X euler angle.
		    trans.Rotate(0f, lookAt.x * (sensitivity / 10), 0f);
		    rotationY += lookAt.y * (sensitivity / 10);
		    rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);
		    gun.localEulerAngles = new Vector3(-rotationY, gun.localEulerAngles.y, 0);
		}
		else {
		}
	    }

	    if (!isManual) {
		if (!isFps) {
		    if (target) {

			// When its own damage manager is dead or inactive, an AI turret drops its target,
			// while a player turret keeps tracking.
			if (!vdm.isActive || vdm.isDead) {
			    if (!isPlayer) {
				target = null;
				return;
			    }
			}

			//This shows us what the turret is aiming
			Debug.DrawRay(gun.position, gun.forward * maxTargetingDistance);

			// disY is the target's height above the turret's plane. Removing it projects the
			// target onto that plane, so the turret only yaws: a target 3 up and 10 ahead gives
			// disY 3 and a projection 10 ahead.
			float disY = Vector3.Dot(trans.up, target.position - trans.position);
			Vector3 posTargetProjection = target.position - (trans.up * disY);
			qTurret = Quaternion.LookRotation(posTargetProjection - trans.position, transform.up);
			trans.rotation = Quaternion.RotateTowards(transform.rotation, qTurret, turretDegreesPerSecond * Time.deltaTime);
			// Local aim vector: up by disY and forward by the flat distance. For (0,3,10),
			// LookRotation pitches about 16.7 degrees up.
			Vector3 shootHelper = new Vector3(0f, disY, (posTargetProjection - transform.position).magnitude);

			if (!isPlayer) {
			    // Adds the random spread chosen in FindPlayerTarget.
			    shootHelper += aiAimOffset;
			}

			qGun = Quaternion.LookRotation(shootHelper);

			//Angle Check
			if (Quaternion.Angle(qGunStart, qGun) <= maxGunAngle) {
			    gun.localRotation = Quaternion.RotateTowards(gun.localRotation, qGun, gunDegreesPerSecond * Time.deltaTime);
			}
			else {
			}

			//if the player is active and we're in the game, only then we should shoot the player
			if (vdm.isActive && GameManager.I.inGame) {
			    if (!isPlayer) {
				// AI fires only when a ray from the gun, within range, hits an object whose root
				// is tagged "Player"; otherwise Update ends here.
				if (Physics.Raycast(gun.transform.position, gun.forward, out hit, maxTargetingDistance)) {
				    hitTag = hit.collider.gameObject.transform.root.tag;
				    if (hit.collider.transform.root.tag != "Player") {
					return;
				    }
				}
				else {
				    return;
				}

				if (hitTag != "MapFloor") {
				    if (vdm.isDead || !vdm.isActive) {
					return;
				    }
				    // A shot needs cooldown to be over and no laser beam already on. While
				    // cooling, the timer runs and clears isCooling after timerLimit.
				    if (!isCooling && !(isLaser && aiLaser.firing)) {
					if (!isLaser) {
					    if (TankArenaManager.Instance != null) {
						// With a TankArenaManager present, shells come from TankShellFire;
						// otherwise from the csGun.
						tsf.FireProjectile();
					    }
					    else {
						aiGun.WeaponFire();
					    }
					}
					else {
					    aiLaser.firing = true;
					}

					// Coroutines cannot start on an inactive object.
					if (gameObject.activeInHierarchy) { //fix for destroyed AI tanks
					    StartCoroutine(EndFiring());
					}
				    }
				    else {
					timer += Time.deltaTime;
					if (timer >= timerLimit) {
					    timer = 0f;
					    isCooling = false;
					}
				    }
				}
			    }
			}       
		    }
		    else {
			// No target: the laser switches off, the cooldown keeps counting, and the gun and
			// turret go back to the cached rest pose.
			if (isLaser && !isPlayer) {
			    aiLaser.firing = false;
			}

			timer += Time.deltaTime;
			if (timer >= timerLimit) {
			    timer = 0f;
			    isCooling = false;
			}
			gun.localRotation = qGunCache;
			gun.localRotation = Quaternion.RotateTowards(gun.localRotation, qGunCache, gunDegreesPerSecond * Time.deltaTime);
			trans.localRotation = Quaternion.RotateTowards(transform.localRotation, qTurretCache, turretDegreesPerSecond * Time.deltaTime);
		    }
		}
	    }
	}

	/// <summary>
	/// A laser beam stays on for laserShotDuration, and other weapons wait 0.01 s. Cooldown then
	/// starts with the timer at zero.
	/// </summary>
	IEnumerator EndFiring() {

	    if (isLaser) {
		yield return new WaitForSeconds(laserShotDuration);
	    }
	    else {
		yield return new WaitForSeconds(0.01f);
	    }

	    if (isLaser) {
		aiLaser.firing = false;
	    }
	    isCooling = true;
	    timer = 0f;

	}

	/// <summary>
	/// Returns Infinity for an empty array.
	/// </summary>
	float MinValue(float[] values) {
	    float minVal = Mathf.Infinity;
	    for (int i = 0; i < values.Length; i++) {
		minVal = Mathf.Min(minVal, values[i]);
	    }
	    return minVal;
	}

	void FindPlayerTarget() {
	    if (playerObject != null) {
		// Squared distance is compared with squared range, for example 40 gives 1600.
		currentTargetDistance = (playerObject.transform.position - transform.position).sqrMagnitude;
		if (currentTargetDistance < maxTargetingDistance * maxTargetingDistance) {
		    // Spread grows with squared distance: 1600 gives 0.8, and anything under 400 (about 20
		    // units) is floored at 0.2. The vertical offset is never negative, so aim falls at or
		    // above the target.
		    float randomSpread = (currentTargetDistance / 1000f) / 2;
		    if (randomSpread < 0.2f) {
			randomSpread = 0.2f;
		    }
		    float rand1 = UnityEngine.Random.Range(-randomSpread, randomSpread);
		    float rand2 = UnityEngine.Random.Range(0, randomSpread);
		    float rand3 = UnityEngine.Random.Range(-randomSpread, randomSpread);
		    aiAimOffset = new Vector3(rand1, rand2, rand3);

		    target = playerObject.transform.FindChild("CoM").transform;
		}
		else {
		    target = null;
		}
	    }
	    else {
		target = null;
	    }
	}

	void FindClosestTarget() {
	    // canSeek false keeps a locked target while it is within range. Once it leaves range,
	    // seeking resumes and the lock toggle is clicked; a null target leaves everything
	    // unchanged.
	    if (!canSeek) {
		if (target != null) {
		    float currentTargetDistance = (target.transform.position - transform.position).sqrMagnitude;
		    if (currentTargetDistance >= (maxTargetingDistance * maxTargetingDistance)) {
			canSeek = true;
			TankLockTarget ltt = FindObjectOfType(typeof(TankLockTarget)) as TankLockTarget;
			ltt.LockToggleOnClick();
		    }
		    else {
			return;
		    }
		}
		else {
		    return;
		}
	    }

	    if (!vam) {

	    }
	    else {
		if (vam.activeAiTransforms.Length > 0) {
		    //We start by getting the distance from all of the tank to all the active AI enemies
		    float[] values = new float[vam.activeAiTransforms.Length];
		    int counter = 0;
		    foreach (Transform part in vam.activeAiTransforms) {
			// Dead enemies count as Infinity. If all are dead, the minimum is Infinity, the range
			// test fails and the target becomes null.
			values[counter] = part.GetComponent<VoxelDamageManager>().isDead ? Mathf.Infinity : (part.position - transform.position).sqrMagnitude;
			counter++;
		    }
		    float closestDistance = currentTargetDistance = MinValue(values);
		    int index = 0, closestIndex = 0;
		    // On equal distances the last matching index wins, and it updates the public
		    // currentTargetDistance.
		    foreach (float dist in values) {
			if (dist == closestDistance && !vam.activeAiTransforms[index].GetComponent<VoxelDamageManager>().isDead) {
			    closestIndex = index;
			    currentTargetDistance = dist;
			}

			index++;
		    }

		    //Now we determine if it is close enough to be a potential target, or it is too far away
		    if (currentTargetDistance < maxTargetingDistance * maxTargetingDistance) {
			// Aims at the enemy's child named "COM".
			target = vam.activeAiTransforms[closestIndex].FindChild("COM").transform;
		    }
		    else {
			target = null;
		    }

		}
		else {
		    target = null;
		}
	    }
	}

	/// <summary>
	/// Stops seeking and keeps the current target while false; FindClosestTarget sets it back to
	/// true once that target leaves range.
	/// </summary>
	public void SetCanSeek(bool status) {
	    if (canSeek != status) {
		canSeek = status;
	    }
	}
}
