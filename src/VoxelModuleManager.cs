/*
 * Runs the module picker, and fires the voxel weapon in play scenes. ActivateModule has to come
 * first: it opens the controls, reads the saved index for one module type, picks that type's
 * prefab array and finds the tagged camera target and mount point. NextActiveModule and
 * PrevActiveModule then step the index with wraparound, mirror it into the vehicle's
 * VoxelVehicleModules, replace the preview under the mount and save the index; DeactivateModule
 * hides the controls again. In scenes above build index 1, the firing controllers are looked up
 * after one second, and Update drives whichever one was found from the FireVoxelWeapon axis.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;
using System.Collections;

//Also used in site and showroom. It's the brain behind
//mods management and display only.

public class VoxelModuleManager : MonoBehaviour
{
    [Header("UI references")]
    public GameObject moduleControls;
    public GameObject moduleButtons;
    public Text moduleTitle;
    public Text moduleNumLabel;
    [Header("Other references")]
    public GameObject moduleCamera;
    public GameObject showroomModuleCamera;
    public VoxelVehicleModules voxelVehicleMods;
    public csGun weaponModuleController;
    public csLaserFireController laserModuleController;
    
    [Header("Module arrays")]
    public GameObject[] ammoModules;
    public GameObject[] armorModules;
    public GameObject[] engineModules;
    public GameObject[] specialModules;
    public GameObject[] weaponModules;

    [Header("Debug values")]
    public int currentModuleIndex = 0;
    public string activeModuleName;
    public GameObject currentSpawnedModule;
    public Transform currentModuleTransform;        //the transform parent where any new module gets sent
    public GameObject[] activeModules;

    // Use this for initialization
    void Start()
    {
        // Build index 0 starts with the module camera hidden, while other scenes keep the camera's
        // scene setting.
        if(SceneManager.GetActiveScene().buildIndex == 0)
            moduleCamera.SetActive(false);
        
        if(SceneManager.GetActiveScene().buildIndex > 1)
            StartCoroutine(AssignVoxelWeaponDelayed());
    }
    
    IEnumerator AssignVoxelWeaponDelayed()
    {
        yield return new WaitForSeconds(1.0f);
        // Both lookups use the same TurretUpper object, so which component it carries decides the
        // firing branch taken in Update.
        weaponModuleController = GameObject.FindGameObjectWithTag("TurretUpper").GetComponent<csGun>();
        laserModuleController = GameObject.FindGameObjectWithTag("TurretUpper").GetComponent<csLaserFireController>();
    }

    // Update is called once per frame
    void Update()
    {
        // Projectile firing runs only when TurretUpper had no laser controller; if it had both
        // components, neither branch fires.
        if(CrossPlatformInputManager.GetAxisRaw("FireVoxelWeapon") == 1f && weaponModuleController != null && laserModuleController == null)
        {
            weaponModuleController.WeaponFire();
        }

        // The laser beam follows the axis frame by frame: it is on while the axis reads exactly 1
        // and off otherwise.
        if(laserModuleController != null && weaponModuleController == null && CrossPlatformInputManager.GetAxisRaw("FireVoxelWeapon") == 1f)
        {
            laserModuleController.firing = true;
        }
        else if(laserModuleController != null && weaponModuleController == null && CrossPlatformInputManager.GetAxisRaw("FireVoxelWeapon") != 1f)
        {
            laserModuleController.firing = false;
        }
    }

    public void ActivateModule(string moduleType)
    {
        moduleControls.SetActive(true);
        moduleButtons.SetActive(false);
        moduleTitle.text = moduleType;
        moduleCamera.SetActive(true);
        showroomModuleCamera.SetActive(false);

        // The key is the PlayersList prefix plus "_" plus the type plus "Module", the same keys
        // VoxelVehicleModules reads and the step methods write. A type with no saved value starts
        // at 0.
        if (PlayerPrefs.HasKey(PlayersList.Instance.getPrefsPrefix() + "_" + moduleType + "Module"))
            currentModuleIndex = PlayerPrefs.GetInt(PlayersList.Instance.getPrefsPrefix() + "_" + moduleType + "Module");
        else
            currentModuleIndex = 0;

        // A type outside these five leaves activeModules as it was from the previous call.
        if (moduleType == "Ammo")
            activeModules = ammoModules;
        else if (moduleType == "Armor")
            activeModules = armorModules;
        else if (moduleType == "Engine")
            activeModules = engineModules;
        else if (moduleType == "Special")
            activeModules = specialModules;
        else if (moduleType == "Weapon")
            activeModules = weaponModules;
        
        // A saved index must fall inside the chosen array, or this indexing throws.
        moduleNumLabel.text = activeModules[currentModuleIndex].gameObject.name.ToString();

        string camTargetName = moduleType + "CamTarget";
        string moduleName = moduleType + "Module";
        // Scene objects must be tagged with the type name plus CamTarget and with the type name
        // plus Module, e.g. ArmorCamTarget and ArmorModule.
        Transform camTarget = GameObject.FindGameObjectWithTag(camTargetName).transform;
        Transform currModuleTarget = GameObject.FindGameObjectWithTag(moduleName).transform;
        moduleCamera.GetComponent<SmootherFollow>().target = camTarget;
        currentModuleTransform = currModuleTarget;
        activeModuleName = moduleType;
    }
    
    public void DeactivateModule()
    {
        moduleControls.SetActive(false);
        moduleButtons.SetActive(true);
        moduleCamera.SetActive(false);
        showroomModuleCamera.SetActive(true);
        // Only the UI and the index are reset, and the last spawned preview stays under its mount.
        currentModuleIndex = 0;
    }
    
    public void NextActiveModule()
    {
        currentModuleIndex++;
        
        // Wraps past the end: with four modules, index 3 steps to 0.
        if(currentModuleIndex > activeModules.Length - 1)
        {
            currentModuleIndex = 0;
        }
        
        // The type chosen in ActivateModule decides which VoxelVehicleModules index is updated to
        // match.
        if(activeModuleName == "Ammo")
        {
            activeModules = ammoModules;
            voxelVehicleMods.ammoModIndex = currentModuleIndex;
        }
        else if(activeModuleName == "Armor")
        {
            activeModules = armorModules;
            voxelVehicleMods.armorModIndex = currentModuleIndex;
        }
        else if(activeModuleName == "Engine")
        {
            activeModules = engineModules;
            voxelVehicleMods.engineModIndex = currentModuleIndex;
        }
        else if(activeModuleName == "Special")
        {
            activeModules = specialModules;
            voxelVehicleMods.specialModIndex = currentModuleIndex;
        }
        else if(activeModuleName == "Weapon")
        {
            activeModules = weaponModules;
            voxelVehicleMods.weaponModIndex = currentModuleIndex;
        }
        
        SpawnModuleByIndex(currentModuleIndex);
        currentSpawnedModule.transform.SetParent(currentModuleTransform);
        // Saving on every step keeps the last module shown selected after the picker is closed.
        PlayerPrefs.SetInt(PlayersList.Instance.getPrefsPrefix() + "_" + activeModuleName + "Module", currentModuleIndex);
        Debug.Log("Setting " + PlayersList.Instance.getPrefsPrefix() + "_" + activeModuleName + "Module, index value: " + currentModuleIndex);
        
        moduleNumLabel.text = currentSpawnedModule.gameObject.name.ToString();
    }
    
    public void PrevActiveModule()
    {
        currentModuleIndex--;
        
        // Wraps below zero: with four modules, index 0 steps to 3.
        if(currentModuleIndex < 0)
        {
            currentModuleIndex = activeModules.Length - 1;
        }
        
        if(activeModuleName == "Ammo")
        {
            activeModules = ammoModules;
            voxelVehicleMods.ammoModIndex = currentModuleIndex;
        }
        else if(activeModuleName == "Armor")
        {
            activeModules = armorModules;
            voxelVehicleMods.armorModIndex = currentModuleIndex;
        }
        else if(activeModuleName == "Engine")
        {
            activeModules = engineModules;
            voxelVehicleMods.engineModIndex = currentModuleIndex;
        }
        else if(activeModuleName == "Special")
        {
            activeModules = specialModules;
            voxelVehicleMods.specialModIndex = currentModuleIndex;
        }
        else if(activeModuleName == "Weapon")
        {
            activeModules = weaponModules;
            voxelVehicleMods.weaponModIndex = currentModuleIndex;
        }
        
        SpawnModuleByIndex(currentModuleIndex);
        currentSpawnedModule.transform.SetParent(currentModuleTransform);
        PlayerPrefs.SetInt(PlayersList.Instance.getPrefsPrefix() + "_" + activeModuleName + "Module", currentModuleIndex);
        Debug.Log("Setting " + PlayersList.Instance.getPrefsPrefix() + "_" + activeModuleName + "Module, index value: " + currentModuleIndex);
        
        moduleNumLabel.text = currentSpawnedModule.gameObject.name.ToString();
    }

    void SpawnModuleByIndex(int modIndex)
    {
        // Destroy is deferred to the end of the frame, so removing children while enumerating the
        // mount works, and the new instance made below is not among them.
        foreach(Transform t in currentModuleTransform)
        {
            Destroy(t.gameObject);
        }

        currentSpawnedModule = Instantiate(activeModules[modIndex], currentModuleTransform.position, currentModuleTransform.rotation);
        // Stripping "(Clone)" lets moduleNumLabel show the prefab's own name.
        currentSpawnedModule.name = currentSpawnedModule.name.Replace("(Clone)", string.Empty);
        currentSpawnedModule.transform.SetParent(currentModuleTransform);
    }

    public void FireWeaponModule()
    {
        // Fires once regardless of the axis or the laser controller, and needs
        // weaponModuleController to be set.
        weaponModuleController.WeaponFire();
    }
}
