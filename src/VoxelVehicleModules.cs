using UnityEngine;
using UnityEngine.SceneManagement;

//This is the script that sets on the car prefab where all modules are
//Attached to their respective spots. 

//NOTE:  Remember to add here in case any new module type is added
public class VoxelVehicleModules : MonoBehaviour
{
    public VoxelModuleManager vmm;
    [Header("Modules")]
    public GameObject ammoModule;
    public GameObject armorModule;
    public GameObject engineModule;
    public GameObject specialModule;
    public GameObject weaponModule;
    public int ammoModIndex = 0;
    public int armorModIndex = 0;
    public int engineModIndex = 0;
    public int specialModIndex = 0;
    public int weaponModIndex = 0;

    void Start() 
    {
        vmm = FindObjectOfType(typeof (VoxelModuleManager)) as VoxelModuleManager;
    }
    
    void CheckForActiveModules()
    {
        if (PlayerPrefs.HasKey(PlayersList.Instance.getPrefsPrefix() + "_AmmoModule"))
            ammoModIndex = PlayerPrefs.GetInt(PlayersList.Instance.getPrefsPrefix() + "_AmmoModule");
        else
            PlayerPrefs.SetInt(PlayersList.Instance.getPrefsPrefix() + "_AmmoModule", 0);

        if (PlayerPrefs.HasKey(PlayersList.Instance.getPrefsPrefix() + "_ArmorModule"))
            armorModIndex = PlayerPrefs.GetInt(PlayersList.Instance.getPrefsPrefix() + "_ArmorModule");
        else
            PlayerPrefs.SetInt(PlayersList.Instance.getPrefsPrefix() + "_ArmorModule", 0);

        if (PlayerPrefs.HasKey(PlayersList.Instance.getPrefsPrefix() + "_EngineModule"))
            engineModIndex = PlayerPrefs.GetInt(PlayersList.Instance.getPrefsPrefix() + "_EngineModule");
        else
            PlayerPrefs.SetInt(PlayersList.Instance.getPrefsPrefix() + "_EngineModule", 0);

        if (PlayerPrefs.HasKey(PlayersList.Instance.getPrefsPrefix() + "_SpecialModule"))
            specialModIndex = PlayerPrefs.GetInt(PlayersList.Instance.getPrefsPrefix() + "_SpecialModule");
        else
            PlayerPrefs.SetInt(PlayersList.Instance.getPrefsPrefix() + "_SpecialModule", 0);

        if (PlayerPrefs.HasKey(PlayersList.Instance.getPrefsPrefix() + "_WeaponModule"))
            weaponModIndex = PlayerPrefs.GetInt(PlayersList.Instance.getPrefsPrefix() + "_WeaponModule");
        else
            PlayerPrefs.SetInt(PlayersList.Instance.getPrefsPrefix() + "_WeaponModule", 0);
    }

    void SetUpActiveModules()
    {
        //Inits. Holder variables not really needed, used to keep them in case I've to refactor them.
        //Or in the case I set some modules info in them and
        //not just to have gameobjects sitting in the hierarchy
        //after instancing one and put them outside the module holder.
        GameObject tempAmmoMod = Instantiate(vmm.ammoModules[ammoModIndex], ammoModule.transform.position, ammoModule.transform.rotation);
        tempAmmoMod.transform.SetParent(ammoModule.transform);
        GameObject tempArmorMod = Instantiate(vmm.armorModules[armorModIndex], armorModule.transform.position, armorModule.transform.rotation);
        tempArmorMod.transform.SetParent(armorModule.transform);
        GameObject tempEngineMod = Instantiate(vmm.engineModules[engineModIndex], engineModule.transform.position, engineModule.transform.rotation);
        tempEngineMod.transform.SetParent(engineModule.transform);
        GameObject tempSpecialMod = Instantiate(vmm.specialModules[specialModIndex], specialModule.transform.position, specialModule.transform.rotation);
        tempSpecialMod.transform.SetParent(specialModule.transform);
        GameObject tempWeaponMod = Instantiate(vmm.weaponModules[weaponModIndex], weaponModule.transform.position, weaponModule.transform.rotation);
        tempWeaponMod.transform.SetParent(weaponModule.transform);
    }

    void Update()
    {
    }
    
}
