/*
 * Fires, reloads and scopes a weapon from player input. Update polls each input every frame. Shoot
 * fires through the csGun at most once per shootRate seconds, and Reload refills the rounds after
 * a timed animation and sound. Scoped mode hides the gun, lowers look sensitivity and narrows the
 * field of view. Start caches the original sensitivity and view so that leaving scoped mode can
 * restore them.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class WeaponFPS : MonoBehaviour {

    public FP_Input playerInput;

    public float shootRate = 0.15f;
    public float reloadTime = 1f;
    /// <summary>
    /// Current rounds loaded; Start copies this into ammo, which then serves as the magazine
    /// capacity.
    /// </summary>
    public int ammoCount = 15;
    public int showReloadAmmoTreshold = 5;

    private int ammo;
    private float delay = 0f;
    bool reloading = false;

    public csGun voxelGun;

    public Animator gunAnimator;
    public GameObject gunMesh;
    public GameObject crosshairNormal;
    public GameObject crosshairSniper;
    public GameObject reloadButton;
    public FP_CameraLook camLook;
    public Camera mainCamera;

    public bool sniperMode;
    public AudioClip reloadSound;

    float originalCamSensivity;
    float originalPerspectiveZoom;
    public float sniperZoomValue;
    public Slider zoomSlider;

	// Use this for initialization
	void Start () {
        ammo = ammoCount;
        // Overrides any inspector value with the csGun on the object tagged TurretUpper.
        voxelGun = GameObject.FindGameObjectWithTag("TurretUpper").GetComponent<csGun>();
        originalCamSensivity = camLook.LookSensitivity;
        originalPerspectiveZoom = mainCamera.fieldOfView;

        // A 60 degree view gives a starting zoom of 30 and a slider range of 30 to 50.
        sniperZoomValue = originalPerspectiveZoom / 2;
        zoomSlider.gameObject.SetActive(false);
        zoomSlider.minValue = sniperZoomValue;
        zoomSlider.maxValue = originalPerspectiveZoom - 10;
        reloadButton.SetActive(false);

        gunAnimator = gunMesh.GetComponent<Animator>();
        gunAnimator.PlayInFixedTime("WeaponIdlePlayer");
    }
	
	// Update is called once per frame
	void Update () {
        if (playerInput.Shoot() && Time.time > delay)
        {
            Shoot();
        }

        if (playerInput.SniperToggle())
        {
            StartCoroutine(SniperMode(true));
        }
        else
        {
            StartCoroutine(SniperMode(false));
        }

        if (playerInput.Reload() && !reloading && ammoCount < ammo)
        {
            StartCoroutine(Reload());
        }
    }

    IEnumerator SniperMode(bool state)
    {
        sniperMode = state;

        if (sniperMode)
        {
            gunMesh.SetActive(false);
            crosshairNormal.SetActive(false);
            crosshairSniper.SetActive(true);
            camLook.LookSensitivity = 1;
            foreach (Transform item in voxelGun.FirePoint)
            {
                item.gameObject.SetActive(false);
            }
            zoomSlider.gameObject.SetActive(true);
            // Slider value 30 of a 60 degree view gives 30 degrees; value 50 gives 10, so a higher
            // slider zooms further.
            mainCamera.fieldOfView = Mathf.Abs(sniperZoomValue - originalPerspectiveZoom);
        }
        else
        {
            gunMesh.SetActive(true);
            crosshairNormal.SetActive(true);
            crosshairSniper.SetActive(false);
            camLook.LookSensitivity = originalCamSensivity;
            foreach (Transform item in voxelGun.FirePoint)
            {
                item.gameObject.SetActive(true);
            }
            zoomSlider.gameObject.SetActive(false);
            mainCamera.fieldOfView = originalPerspectiveZoom;
        }

        yield return new WaitForSeconds(0.1f);
    }

    void Shoot()
    {
        if (ammoCount > 0)
        {
            voxelGun.WeaponFire();
            ammoCount--;

            // Compares rounds spent with the threshold: capacity 15 and threshold 5 show the
            // button after shots one to four.
            if (ammo - ammoCount < showReloadAmmoTreshold)
            {
                reloadButton.SetActive(true);
            }
        }
        else
        {
            Debug.Log("Empty");
            if (!reloading)
                StartCoroutine(Reload());
        }
        // Set even on an empty trigger, so empty clicks are rate limited too.
        delay = Time.time + shootRate;
    }

    IEnumerator Reload()
    {
        reloading = true;

        // Leaving scoped mode reactivates the gun mesh, which plays the reload animation.
        if (sniperMode)
        {
            StartCoroutine(SniperMode(false));
        }

        Debug.Log("Reloading");
        gunAnimator.PlayInFixedTime("ReloadSimple");
        // With reloadTime 1, the sound plays at 0.5 seconds and the rounds refill at 1 second.
        yield return new WaitForSeconds(reloadTime / 2);
        SoundEffects(reloadSound);
        yield return new WaitForSeconds(reloadTime / 2);
        gunAnimator.PlayInFixedTime("ReloadSimpleDone");
        ammoCount = ammo;

        Debug.Log("Reloading Complete");
        reloading = false;

    }

    public void SliderUpdateZoom()
    {
        // Only stores the value; it reaches the camera the next time SniperMode(true) runs.
        sniperZoomValue = zoomSlider.value;
    }

    // SFX
    void SoundEffects(AudioClip sfxClip)
    {
        // Builds a throwaway 2D audio object for each clip, destroyed once the clip's length has
        // elapsed.
        GameObject obj = new GameObject(sfxClip.name);
        obj.AddComponent<AudioSource>();
        obj.transform.localPosition = Vector3.zero;
        obj.GetComponent<AudioSource>().spatialBlend = 0;
        obj.GetComponent<AudioSource>().volume = 1;
        obj.GetComponent<AudioSource>().clip = sfxClip;
        obj.GetComponent<AudioSource>().Play();
        Destroy(obj, sfxClip.length);
    }
}
