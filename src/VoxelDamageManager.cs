/*
 * Tracks crash damage for one voxel car, whether it is the player or an AI, and for a racing car
 * it also tracks laps and waypoints. Each collision moves the Exploder to the contact
 * point, or to a random spot near the centre of mass, and blasts voxels there. UpdateChunks counts
 * destroyed chunks against totalHP: past half it turns on smoke, and at the limit the player gets
 * game over. AI deaths arrive through AIisDead, which plays effects, may add bonus time and later
 * returns the car to the opponent pool. FixedUpdate runs the lap timer and advances waypoints when
 * the car comes close enough.
 */
using UnityEngine;
using System.Collections;
using PicaVoxel;
using EVP;

public class VoxelDamageManager : MonoBehaviour {

  [Header("References")]
  public Exploder exploder;
  public Volume voxelVolume;
  public GameObject hpCanvas;
  public int poolCarIndex;

  [Header("Player or AI?")]
  public bool isPlayer;

  [Header("Racing settings")]
  public bool isRacing;
  public int wpIndex;
  public int totalWp;
  public float nextWaypointPassRadius = 100;
  public Transform nextWaypoint;
  public float nextWaypointDistance;
  public int lap;
  public int totalWaypointPassed;
  public float lapTimer;
  private float raceTimer;
  bool timerCanRun;
  bool updatedLap;




  /// <summary>
  /// Health is a count of destroyed chunks; for the player, Start adds the bought resist upgrade to
  /// it.
  /// </summary>
  public int totalHP = 1000;
  public int smokeDamageAmount = 500;

  [Header ("Damage Variables")]
  public bool forceSuperBounce;
  public bool useRandSphere;


  public bool isActive = true;
  public int activeChunks;
  public int destroyedChunks;
  public bool isDead;

  [Header ("Particle Effects")]
  public GameObject smokeParticle;
  public GameObject fireParticle;
  public GameObject explosionParticle;
  public GameObject crashParticle;
  bool isCollided;

  public bool isSuperBounceOn;
  [Header("Super Bounce")]
  public float rigidHitForce = 500000f;
  public float rigitHitRadius = 3;

	void Start () {

    // The car must have a child named Exploder, because every explosion below goes through it.
    exploder = transform.FindChild("Exploder").GetComponent<Exploder>();

    // The warm-up explosion only runs when a volume is assigned, since it rebuilds that volume
    // afterwards.
    if (voxelVolume != null)

      StartCoroutine(DummyFirstExplosion());


    ApplyUpgradeValues();

    if (isRacing && !isPlayer)
    {
      RacingManager.Instance.RegisterRacer(transform, poolCarIndex, wpIndex);
      nextWaypoint = RacingManager.Instance.racingWaypoints.GetChild(wpIndex);
      totalWp = RacingManager.Instance.racingWaypoints.childCount;
    }
  


    smokeParticle.SetActive(false);
    fireParticle.SetActive(false);
    explosionParticle.SetActive(false);
    if (crashParticle != null)
      crashParticle.SetActive(false);

    //Super bounce trick
    int sb = 0;
    // Super bounce is stored per player under a prefixed key; only the value 1 turns it on, and
    // forceSuperBounce turns it on regardless.
    if (PlayerPrefs.HasKey(PlayersList.Instance.getPrefsPrefix() + "_superBounceMode"))
      sb = PlayerPrefs.GetInt(PlayersList.Instance.getPrefsPrefix() + "_superBounceMode");
    else
      sb = 0;

    if (sb == 1)
      isSuperBounceOn = true;

    if (forceSuperBounce)
      isSuperBounceOn = true;
	}
	
	void FixedUpdate () {

    if (isRacing)
    {
      // These early returns stop both the timers and the waypoint checks before the game starts
      // and after the player finishes.
      if (!GameManager.I.inGame) return;

      if (RacingManager.Instance.player.finishedRace) return;

      if (isRacing && timerCanRun)
      {
        lapTimer += Time.deltaTime;
        raceTimer += Time.deltaTime;

        RaceCompetitor racer = isPlayer ? RacingManager.Instance.player : RacingManager.Instance.racingOpponents[poolCarIndex];
        racer.lapTime = lapTimer;
        racer.totalRaceTime = raceTimer;
      }


      nextWaypointDistance = (transform.position - nextWaypoint.position).sqrMagnitude;

      // The radius is compared with a squared distance, so a radius of 100 counts the waypoint as
      // passed within 10 units.
      if (nextWaypointDistance <= nextWaypointPassRadius)
      {
        SetNextCircuitWaypoint(false);
      }
    }
	}

  /// <summary>
  /// With start true this only stops the timer; otherwise it advances wpIndex, wrapping to 0 at
  /// totalWp, and reports the new index. Passing index 0, the start line, counts a lap. With
  /// totalWp 5, the indices run 0 to 4 and then back to 0.
  /// </summary>
  void SetNextCircuitWaypoint(bool start)
  {

    if (start)
    {
      timerCanRun = false;
    }
    else
    {

      if (wpIndex == 0)
      {
        lap++;
        // updatedLap blocks a second lap report for one second, through ResetLapBool, if the car
        // stays inside the radius of waypoint 0.
        if (!updatedLap)
        {
          // The finished lap time is reported before lapTimer is reset. The first pass of waypoint
          // 0 is what starts the timers running.
          if (isPlayer)
            RacingManager.Instance.UpdateLapForPlayer(lap, lapTimer);
          else
            RacingManager.Instance.UpdateLapForRacer(poolCarIndex, lap, lapTimer);

          lapTimer = 0f;
          timerCanRun = true;
          updatedLap = true;
          StartCoroutine(ResetLapBool());
        }
      }

      wpIndex++;

      if (wpIndex >= totalWp)
      {
        wpIndex = 0;
      }

      if (isPlayer)
        RacingManager.Instance.UpdateNextPlayerWaypointIndex(wpIndex);
      else
      {
        RacingManager.Instance.UpdateNextRacerWaypointIndex(poolCarIndex, wpIndex);
        nextWaypoint = RacingManager.Instance.racingWaypoints.GetChild(wpIndex);
        SendMessage("SetNextWaypoint", nextWaypoint.name, SendMessageOptions.DontRequireReceiver);
      }
    }
  }

  IEnumerator ResetLapBool()
  {

    yield return new WaitForSeconds(1f);
    updatedLap = false;
  }

  /// <summary>
  /// For the player only, this reads the selected car index and then that car's resist value,
  /// rounds the value up and adds it to totalHP: 1000 plus 250.3 gives 1251.
  /// </summary>
  void ApplyUpgradeValues()
  {
    if (isPlayer)
    {
      int CarIndex = 0;

      float resistValue = 0;
      if (PlayerPrefs.HasKey(PlayersList.Instance.getPrefsPrefix() + "CarIndex"))
        CarIndex = PlayerPrefs.GetInt(PlayersList.Instance.getPrefsPrefix() + "CarIndex");

      if (PlayerPrefs.HasKey(PlayersList.Instance.getPrefsPrefix() + "ResistValue_" + CarIndex))
        resistValue = PlayerPrefs.GetFloat(PlayersList.Instance.getPrefsPrefix() + "ResistValue_" + CarIndex);

      Debug.Log("Setting maxHP: " + totalHP + ", + " + Mathf.CeilToInt(resistValue));

      totalHP += Mathf.CeilToInt(resistValue);
    }
  }

  void OnCollisionEnter(Collision col)
  {
    // isCollided lets only one collision through at a time, until ReEnableCollision clears it
    // 0.0625 s later.
    if (isCollided)
      return;

    isCollided = true;

    if (isPlayer && col.transform.root.tag == "OtherPlayerCar" && FindObjectOfType<ComboManager>() != null)
      FindObjectOfType<ComboManager>().RecordHit(col.collider.name);

    // Super bounce pushes the other object's root rigidbody away. The blast point is lowered by up
    // to 0.4 units, which tilts the push upward.
    if (col.transform.root.GetComponent<Rigidbody>() && isSuperBounceOn)
    {
      Vector3 rigidForcePos = col.contacts[0].point;

      float randY = Random.Range(-0.4f, 0f);
      rigidForcePos = rigidForcePos + new Vector3(0, randY, 0);

      col.transform.root.GetComponent<Rigidbody>().AddExplosionForce(rigidHitForce, rigidForcePos, rigitHitRadius, 0);
    }


    // The random-sphere mode centres the blast within 1 unit of the centre of mass. For the
    // player, the HoverController's CoM wins if both controllers are present; for an AI, it comes
    // from SAICSmartAICar.
    if (useRandSphere)
    {
      Transform com = null;
      
        if (isPlayer)
        {
          if (gameObject.GetComponent<VehicleController>() != null)
            com = gameObject.GetComponent<VehicleController>().centerOfMass;

          if (gameObject.GetComponent<HoverController>() != null)
            com = gameObject.GetComponent<HoverController>().CoM;
        }
        else
          com = gameObject.GetComponent<SAICSmartAICar>().COM;
      

      Vector3 randAdd = Random.insideUnitSphere * 1f;
      exploder.transform.position = com.position + randAdd;
    }
    else
      exploder.transform.position = col.contacts[0].point;

    if (crashParticle != null)
    {
      crashParticle.transform.position = exploder.transform.position;
      crashParticle.SetActive(true);
    }


    // In AllButSelf mode, a blast only happens when the hit object has its own VoxelDamageManager,
    // and that object's volume is what gets damaged.
    if (exploder.ExplodeTarget == Exploder.ExplodeTargets.AllButSelf)
    {
      if (col.transform.root.GetComponent<VoxelDamageManager>() != null)
      {
        exploder.Explode(new Vector3(0, 0.5f, 0), col.transform.root.GetComponent<VoxelDamageManager>().voxelVolume);
      }
     
    }
    else
      exploder.Explode(new Vector3(0, 0.5f, 0));

    //If speedpark manager is present, and collider is death type, send message that player just bumped into something
    if (SpeedParkingManager.Instance && SpeedParkingManager.Instance.useBumps && col.collider.tag == "Death")
    {
      SpeedParkingManager.Instance.RegisterBump();
    }

    StartCoroutine(ReEnableCollision());
    
  }


  /// <summary>
  /// In the first stage, new collisions are allowed again after 0.0625 s; the crash particle then
  /// stays on for another 0.1 s.
  /// </summary>
  IEnumerator ReEnableCollision()
  {
    yield return new WaitForSeconds(0.0625f);
    isCollided = false;
    yield return new WaitForSeconds(0.1f);
    if (crashParticle != null)
      crashParticle.SetActive(false);
  }

  /// <summary>
  /// A zero-force warm-up explosion, followed by a rebuild. The player's runs after 0.1 s and an
  /// AI's after 0.5 s.
  /// </summary>
  IEnumerator DummyFirstExplosion()
  {
    if (isPlayer)
      yield return new WaitForSeconds(0.1f);
    else
      yield return new WaitForSeconds(0.5f);

    exploder.Explode(new Vector3(0, 0, 0));
    yield return new WaitForSeconds(0.5f);
    voxelVolume.Rebuild();
  }

  public void AIisDead()
  {
    isDead = true;
    isActive = false;
    explosionParticle.SetActive(true);
    fireParticle.SetActive(true);

    SoundEffects(MenuHandlerGameplay.Instance.blastSFX);

    AddTimeForCrash();

    StartCoroutine(DisableAI());
  }

  /// <summary>
  /// Bonus time is granted only when the isSpecial pref is exactly "No".
  /// </summary>
  void AddTimeForCrash()
  {
    string isSpecial = PlayerPrefs.GetString(PlayersList.Instance.getPrefsPrefix() + "isSpecial");

    if (isSpecial == "No")
      StartCoroutine(AddTimeForCrashDelayed());
  }

  IEnumerator AddTimeForCrashDelayed()
  {
    yield return new WaitForSeconds(1.25f);
    SimulatorManager.I.GetComponent<VoxelArenaManager>().ShowGreen("Time Added!");
    // The integer Random.Range excludes its upper bound, so between 1 and 14 is added.
    TimeManager.I.AddTimeByAIDeath(Random.Range(1, 15));
  }

  public void ShowSmoke()
  {
    smokeParticle.SetActive(true);
  }

  /// <summary>
  /// Driving stops at once. The explosion effect goes off at 1.5 s, the body freezes as kinematic
  /// at 11.5 s, and the car is recycled by poolCarIndex at 16.5 s.
  /// </summary>
  IEnumerator DisableAI()
  {

    

    SimulatorManager.I.GetComponent<VoxelArenaManager>().ShowRed("Opponent crushed!");
    SimulatorManager.I.GetComponent<VoxelArenaManager>().UpdateOppCounter(1);

	  if(gameObject.GetComponent<SAICSmartAICar>() != null)
	  {
		  gameObject.GetComponent<SAICSmartAICar>().navigator.Stop();
		  gameObject.GetComponent<SAICSmartAICar>().enabled = false;
	  }
	  if(gameObject.GetComponent<HoverController>() != null)
	  {
		  gameObject.GetComponent<HoverController>().enabled = false;
	  }	
    yield return new WaitForSeconds(1.5f);
    explosionParticle.SetActive(false);
    yield return new WaitForSeconds(10f);
    gameObject.GetComponent<Rigidbody>().isKinematic = true;
    yield return new WaitForSeconds(5f);

    SimulatorManager.I.GetComponent<VoxelArenaManager>().RecycleOpponent(poolCarIndex);
  }

  /// <summary>
  /// Plays a clip in 2D on a temporary object, which is destroyed once the clip's length has
  /// elapsed.
  /// </summary>
  void SoundEffects(AudioClip sfxClip)
  {
    GameObject go = new GameObject(sfxClip.name);
    go.AddComponent<AudioSource>();
    go.transform.localPosition = Vector3.zero;
    go.GetComponent<AudioSource>().spatialBlend = 0;
    go.GetComponent<AudioSource>().volume = 1;
    go.GetComponent<AudioSource>().clip = sfxClip;
    go.GetComponent<AudioSource>().Play();
    Destroy(go, sfxClip.length);
  }

  /// <summary>
  /// amount is the number of chunks just destroyed; the tag on the parent of chunk g decides who is
  /// charged for them.
  /// </summary>
  public void UpdateChunks(int amount, GameObject g)
  {
    
    //health is for player only
    if (g.transform.parent.gameObject.tag == "Player" && !isPlayer)
    {
      // When an AI hits the player, the damage goes to the simulator's player health and is also
      // counted on this AI.
      SimulatorManager.I.SendMessage("UpdatePlayerHealthByAiHit", amount, SendMessageOptions.DontRequireReceiver);
      destroyedChunks += amount;

    }
    //for sprint-mode
    else if (g.transform.parent.gameObject.tag == "OtherPlayerCar" && isPlayer)
    {
      // In sprint mode, the same amount is added to both the other player's counter and this one.
      VoxelDamageManager vdm = g.transform.parent.gameObject.GetComponent<VoxelDamageManager>();
      //send other player's par
      vdm.destroyedChunks += amount;
      //update self + score
      destroyedChunks += amount;
      if (FindObjectOfType<ComboManager>() != null)
        FindObjectOfType<ComboManager>().RecordDamage(amount);
    }
    else
      destroyedChunks += amount;


    // Only AI cars add to the arena score, and only when a VoxelArenaManager exists.
    if (!isPlayer && SimulatorManager.I.GetComponent<VoxelArenaManager>()) {

      SimulatorManager.I.GetComponent<VoxelArenaManager>().UpdateScore(amount);
    }

    //check if player damage is higher than totalHP


    if (destroyedChunks >= totalHP && isPlayer && !isDead)
    {
      // The isDead check stops game over from being started twice.
      StartCoroutine(GameOverByPlayerDeath());
    }

    // The halving is integer division, so a totalHP of 1000 starts smoke at 501 destroyed chunks.
    if (destroyedChunks > (totalHP / 2))
    {
      smokeParticle.SetActive(true);
    }
  }

  /// <summary>
  /// An outside entry to game over, guarded by isDead.
  /// </summary>
  public void GameOverPlayerDied ()
  {
    if (isDead)
      return;

    StartCoroutine(GameOverByPlayerDeath());
  }

  IEnumerator GameOverByPlayerDeath()
  {
    // The flags are set first so that later hits and calls do nothing; after 3 s, a highway scene
    // takes its own ending and any other scene ends with "Fail".
    isDead = true;
    isActive = false;

    if (SimulatorManager.I.GetComponent<VoxelArenaManager>())
      SimulatorManager.I.GetComponent<VoxelArenaManager>().ShowRedLoop("Player crushed!");
    yield return new WaitForSeconds(3);
    AdManager.I.DisplayBanner();


    if (HighwayManager.I)
      HighwayManager.I.DestroyPlayerEnd();
    else
      GameManager.I.EndGame("Fail");
  }
}
