/*
 * Drives the player's turret weapon each frame from the FireVoxelWeapon axis and keeps ammo and
 * reload state for it, in a projectile or laser mode taken from the turret's isLaser flag. Start
 * records the scene build index, and 0.05 s later AssignReferencesDelayed finds the Turret and
 * TurretUpper objects. In scenes above index 1, ApplyUpgradeValues then reads the saved upgrade
 * values for the selected car, and SetUpgradeValues applies them to the turret, the projectile
 * template or the laser beams, optionally building a bullet pool. Update fires in neither mode
 * until those references exist and the scene index is above 1.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.SceneManagement;
using System.Collections;

public class VehicleWeaponModule : MonoBehaviour
{
    [Header("States")] 
    public bool isReloading;
    /// <summary>
    /// In projectile mode this mirrors the gun's ReloadDelay each frame; in laser mode it counts up
    /// in seconds while the laser is empty.
    /// </summary>
    public float reloadTime;
    public float maxReloadTime;
    public bool reloadingShown;
    [Header("Ammo")] 
    public int currentAmmo;
    public int maxAmmo;
    public bool isLaserFiring;
    public bool isLaserDrain;       //when you fire, this activates a small time frame to avoid ammo over-burn
    public int laserAmmoStep = 1;
    public float laserDrainTime = 0.5f;
    public float laserReloadTime = 5f;
    [Header("Type")] 
    public bool isLaser;
    [Header("References")]
    public Turret_CS turret;
    public csGun gun;
    public csLaserFireController laser;
    int sceneIndex;
    [Header("Pooling")]
    public bool isPooling;
    public int maxPooledBullets = 20;
    public Transform[] pooledBullets;
    [Header("Active Values")]
    public float currentAimUpgradeValue;
    public float currentDamageUpgradeValue;
    public float currentAmmoUpgradeValue;
    public float currentRangeUpgradeValue;
    
    //private
    float fireInput;
    
    
    void Start()
    {
        sceneIndex = SceneManager.GetActiveScene().buildIndex;
        StartCoroutine(AssignReferencesDelayed());
        
        if(sceneIndex > 1)
        {
            
        }
    }
    
    
    void Update()
    {
        // Every inactive pooled bullet is moved back to the template bullet's position and
        // rotation and reparented to the turret, every frame.
        if(isPooling == true && pooledBullets.Length > 0)
        {
            foreach(Transform t in pooledBullets)
            {
                if(t.gameObject.activeInHierarchy == false)
                {
                    t.transform.position = gun.Bullet.transform.position;
                    t.transform.rotation = gun.Bullet.transform.rotation;
                    t.transform.parent = turret.transform;
                }
            }
        }
        
        fireInput = CrossPlatformInputManager.GetAxisRaw("FireVoxelWeapon");
        
        if(gun != null && sceneIndex > 1 && isLaser == false)
        {
            // The gun owns the reload timer here, and a positive delay is read as reloading.
            reloadTime = gun.ReloadDelay;

            if(reloadTime <= 0)
            {
            if(fireInput == 1f)
                gun.WeaponFire();

            // Displayed ammo is derived from the gun's counter: with maxAmmo 20 and BulletAmmo 5
            // this gives 15.
            currentAmmo = maxAmmo - gun.BulletAmmo;
            reloadTime = 0;
            isReloading = false;

                if(reloadingShown == true)
                {
                    reloadingShown = false;
                }
            }

            if(reloadTime > 0)
            {
                isReloading = true;
                // While reloading, the count reads 0 rather than the gun's value.
                currentAmmo = 0;

                if(reloadingShown == false)
                {
                    reloadingShown = true;
                }
            }
        }
        
        if(laser != null && sceneIndex > 1 && isLaser == true)
        {
            if(currentAmmo > 0)
            {
                if(reloadingShown == true)
                {
                    reloadingShown = false;
                }
                
                // isLaserDrain gates the charge: one laserAmmoStep is taken, then no more until
                // ResetDrain clears the flag after laserDrainTime. With maxAmmo 10, step 1 and 0.5
                // s, holding fire takes the tenth charge about 4.5 s in.
                if(fireInput == 1f && isLaserDrain == false)
                {
                    laser.firing = true;
                    isLaserFiring = laser.firing;
                    currentAmmo -= laserAmmoStep;
                    isLaserDrain = true;
                    StartCoroutine(ResetDrain());

                    isReloading = false;
                }
                else if(fireInput != 1f && isLaserDrain == false)
                {
                    laser.firing = false;
                    isLaserFiring = laser.firing;
                }
            }
            else if(currentAmmo <= 0)
            {
                laser.firing = false;
                isLaserFiring = false;
                isReloading = true;

                // Reload time accumulates frame time while empty, and at laserReloadTime (5 s by
                // default) ammo refills to maxAmmo and the counter resets.
                reloadTime += Time.deltaTime;

                if(reloadTime >= laserReloadTime)
                {
                    currentAmmo = maxAmmo;
                    reloadTime = 0;
                }

                if(reloadingShown == false)
                {
                    reloadingShown = true;
                }
            }
        }
    }

    IEnumerator ResetDrain()
    {
        yield return new WaitForSeconds (laserDrainTime);
        isLaserDrain = false;
    }

    IEnumerator AssignReferencesDelayed()
    {
        // The lookups run 0.05 s after Start. If no object carries the Turret or TurretUpper tag,
        // FindGameObjectWithTag returns null and the next member access throws.
        yield return new WaitForSeconds(0.05f);
        
        turret = GameObject.FindGameObjectWithTag("Turret").gameObject.GetComponent<Turret_CS>();              //Turret CS
        // The mode is copied from the turret once here, so later changes to turret.isLaser are not
        // picked up.
        isLaser = turret.isLaser;                                                                               //local isLaser

        if(isLaser == true)                                                                                     //laser module firing references
        {
            laser = GameObject.FindGameObjectWithTag("TurretUpper").gameObject.GetComponent<csLaserFireController>();
        }
        else                                                                                                    // projectile firing references
        {
            gun = GameObject.FindGameObjectWithTag("TurretUpper").gameObject.GetComponent<csGun>();
            maxReloadTime = gun.MaxReloadDelayTime;

            if(sceneIndex > 1)
            {
            }
        }

        if(SceneManager.GetActiveScene().buildIndex > 1)
        {
            ApplyUpgradeValues();
        }
    }
    
    void ApplyUpgradeValues()
    {
        // The car index defaults to 0 when none is saved. Every key starts with the PlayersList
        // prefix, and the upgrade keys end with the car index, e.g. prefix + "DamageValue_2".
        int currentCar = 0;
        currentAimUpgradeValue = 0;
        currentDamageUpgradeValue = 0;
        currentAmmoUpgradeValue = 0;
        currentRangeUpgradeValue = 0;

        if (PlayerPrefs.HasKey(PlayersList.Instance.getPrefsPrefix() + "CarIndex"))
		{
			currentCar = PlayerPrefs.GetInt(PlayersList.Instance.getPrefsPrefix() + "CarIndex");
		}
		// PlayerPrefs.GetFloat returns 0 for a missing key, and SetUpgradeValues treats 0 as no
		// upgrade.
		currentAimUpgradeValue = PlayerPrefs.GetFloat(PlayersList.Instance.getPrefsPrefix() + "AimSpeedValue_" + currentCar.ToString());
		currentDamageUpgradeValue = PlayerPrefs.GetFloat(PlayersList.Instance.getPrefsPrefix() + "DamageValue_" + currentCar.ToString());
		currentAmmoUpgradeValue = PlayerPrefs.GetFloat(PlayersList.Instance.getPrefsPrefix() + "AmmoValue_" + currentCar.ToString());
		currentRangeUpgradeValue = PlayerPrefs.GetFloat(PlayersList.Instance.getPrefsPrefix() + "RangeValue_" + currentCar.ToString());
        
        SetUpgradeValues();
    }

    void PoolAllBullets()
    {
        // The foreach only counts the maxPooledBullets slots of the fresh array; the index i is
        // what fills them.
        pooledBullets = new Transform[maxPooledBullets];

        Transform template = gun.Bullet;
        
        int i = 0;

        foreach(Transform t in pooledBullets)
        {
            pooledBullets[i] = Instantiate(template, template.transform.position, template.transform.rotation);
            pooledBullets[i].transform.parent = turret.transform;

            // Pooled copies start kinematic, parented to the turret at the template's pose, and
            // the gun receives this same array.
            pooledBullets[i].GetComponent<Rigidbody>().isKinematic = true;
            i++;
        }

        gun.pooledBullets = pooledBullets;
    }

    void SetUpgradeValues()
    {
        // A value never saved reads 0: the turret, gun and laser keep their own for it.
        if(currentAimUpgradeValue != 0)
            turret.turretDegreesPerSecond = currentAimUpgradeValue;
        if(currentRangeUpgradeValue != 0)
            turret.maxTargetingDistance = currentRangeUpgradeValue;
        // A 0 would zero the multipliers below, so unsaved damage counts as 100, a factor of 1; a
        // value of 150 scales hit force and radius by 1.5.
        if(currentDamageUpgradeValue == 0)
            currentDamageUpgradeValue = 100;
        
        if(isLaser == false)
        {
            GameObject bullet = gun.Bullet.gameObject;

            // Only these exact template names pick up the damage, ammo and pooling changes, and
            // any other name keeps its stats. The changes go to the components on gun.Bullet, the
            // template the pool copies are made from.
            if(bullet.name == "Rocket" || bullet.name == "MiniRocket" || bullet.name == "TankShell")
            {
                bullet.GetComponent<csGuidedMissile>().RigidBodyHitForce *= currentDamageUpgradeValue / 100;
                bullet.GetComponent<csGuidedMissile>().RigidBodyHitRadious *= currentDamageUpgradeValue / 100;
                // The ammo upgrade is a percentage rounded up: MaxBulletAmmo 20 at 125 gives 25,
                // and 7 at 150 gives 10.5, then 11.
                if(currentAmmoUpgradeValue != 0)
                    gun.MaxBulletAmmo = Mathf.CeilToInt(gun.MaxBulletAmmo * (currentAmmoUpgradeValue / 100));

                currentAmmo = gun.BulletAmmo;
                maxAmmo = gun.MaxBulletAmmo;

                // The pool is built only here, after the ammo values are set, and only when
                // isPooling is on.
                if(isPooling == true)
                {
                    gun.isPooling = true;
                    PoolAllBullets();
                }
            }
            if(bullet.name == "Bullet" || bullet.name == "Pellet")
            {
                bullet.GetComponent<csGunBullet>().RigidBodyHitForce *= currentDamageUpgradeValue / 100;
                bullet.GetComponent<csGunBullet>().RigidBodyHitRadious *= currentDamageUpgradeValue / 100;
                if(currentAmmoUpgradeValue != 0)
                    gun.MaxBulletAmmo = Mathf.CeilToInt(gun.MaxBulletAmmo * (currentAmmoUpgradeValue / 100));

                currentAmmo = gun.BulletAmmo;
                maxAmmo = gun.MaxBulletAmmo;

                if(isPooling == true)
                {
                    gun.isPooling = true;
                    PoolAllBullets();
                }
            }

            if(bullet.name == "Laser-OnceFiring")
            {
                bullet.GetComponent<csLaser_OnceFiring>().RigidBodyHitForce *= currentDamageUpgradeValue / 100;
                bullet.GetComponent<csLaser_OnceFiring>().RigidbodyHitRadious *= currentDamageUpgradeValue / 100;
                if(currentRangeUpgradeValue != 0)
                    bullet.GetComponent<csLaser_OnceFiring>().MaxLength = currentRangeUpgradeValue;

                // For this template the ammo value is a shot count rather than a percentage, and
                // the cast truncates: 12.7 gives 12.
                if(currentAmmoUpgradeValue != 0)
                    maxAmmo = (int)currentAmmoUpgradeValue;
                currentAmmo = maxAmmo;
            }
        }
        else
        {
            // Every continuous beam gets the same scaling. maxAmmo and currentAmmo are set once
            // per beam to the same value, so with an empty ContinueLaser list they keep their
            // previous values.
            foreach(csLaser_ContinueFiring cf in laser.ContinueLaser)
            {
                cf.RigidBodyHitForce *= currentDamageUpgradeValue / 100;
                cf.RigidbodyHitRadious *= currentDamageUpgradeValue / 100;
                if(currentRangeUpgradeValue != 0)
                    cf.MaxLength = currentRangeUpgradeValue;

                if(currentAmmoUpgradeValue != 0)
                    maxAmmo = (int)currentAmmoUpgradeValue;
                currentAmmo = maxAmmo;
            }
        }
    }
}
