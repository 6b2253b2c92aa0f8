/*
 * Turns touches in the voxel editor into voxel edits. Finger-down and finger-up events track a
 * single held finger. While that finger is held, tapping is on and no cooldown runs, LateUpdate
 * adds a voxel along the finger's ray using the editor's active click action. Each edit starts a
 * cooldown of minTapDelay seconds, counted in Update, so a held finger repeats the edit at that
 * rate.
 */
using UnityEngine;
using System.Collections;
using Lean;
using PicaVoxel;

public class LeanTapActions : MonoBehaviour
{

  public GameObject Prefab;



  public LeanFinger draggingFinger;

  public LayerMask LayerMask = -5;
  public Vector3 tapPos;
  public VoxelClickActions vca;
  public VoxelEditorManager vem;
  public Camera mainCam;
  public float minTapDelay = 0.66f;
  float currentTapTime;
  bool isTapCooling;
  public bl_OrbitTouchPad touchArea;
  public bool canTap;

  Ray rayStart;
  Ray rayEnd;

  //experiment
  public Vector3 startDragVector;
  public Vector3 endDragVector;
  public bool isDragging;
  public bool dragFinished;

  void Start()
  {
    isTapCooling = false;
    currentTapTime = 0f;
    canTap = false;
  }

  void Update()
  {


    // The cooldown restarts from zero once it passes minTapDelay; for example, at 0.66 s with 60
    // frames a second, that is about 40 frames.
    if (isTapCooling)
    {
      currentTapTime += Time.deltaTime;

      if (currentTapTime >= minTapDelay)
      {
        isTapCooling = false;
        currentTapTime = 0f;
      }
    }

    // A finished drag runs one voxel line from its start and end vectors, but only outside the
    // cooldown, and the flag is then cleared.
    if (dragFinished && !isTapCooling)
    {
      CalculateRay(startDragVector, endDragVector);
      dragFinished = false;
    }

  }

  /// <summary>
  /// Subscribing here and unsubscribing in OnDisable means a disabled component receives no touch
  /// events.
  /// </summary>
  protected virtual void OnEnable()
  {
    LeanTouch.OnFingerTap += OnFingerTap;
    LeanTouch.OnFingerDown += OnFingerDown;
    LeanTouch.OnFingerUp += OnFingerUp;
  }

  protected virtual void OnDisable()
  {
    LeanTouch.OnFingerTap -= OnFingerTap;
    LeanTouch.OnFingerDown -= OnFingerDown;
    LeanTouch.OnFingerUp -= OnFingerUp;
  }


  //Instead, I'm calling the fingercheck inside lateupdate
  public void OnFingerTap(LeanFinger finger)
  {
  }

  public void SetTapBool(bool state)
  {
    StartCoroutine(SetTapStateDelayed(state));
  }

  IEnumerator SetTapStateDelayed(bool state)
  {
    // The new tap state takes effect only 0.33 s later.
    yield return new WaitForSeconds(0.33f);
    canTap = state;
  }

  protected virtual void LateUpdate()
  {
    //Option for mobile-only:

    
    if (draggingFinger != null && !isTapCooling && canTap)
    {
        vca.AddVoxelToPosition(draggingFinger.GetRay(mainCam), (int)vem.activeClickAction);
        isTapCooling = true;
    }
    
  }

  public void OnFingerDown(LeanFinger finger)
  {

    // Only the newest finger is tracked; a second finger replaces the first.
    draggingFinger = finger;
  }

  public void OnFingerUp(LeanFinger finger)
  {
    // Lifting a finger that is not tracked leaves the tracked one in place.
    if (finger == draggingFinger)
    {
      draggingFinger = null;
    }
  }


  void CalculateRay(Vector3 sdv, Vector3 edv)
  {

    

    vca.FindVoxelLine(sdv, edv);
  }

  /// <summary>
  /// Flips tapping, camera orbit and the orbit touch pad together, so editing and orbiting stay
  /// exclusive as long as they start opposite. Start sets canTap to false.
  /// </summary>
  public void ToggleTapOrbit()
  {
    canTap = !canTap;

    bool camOrbitState = mainCam.GetComponent<bl_CameraOrbit>().enabled;
    mainCam.GetComponent<bl_CameraOrbit>().enabled = !camOrbitState;

    bool touchAreaState = touchArea.enabled;
    touchArea.enabled = !touchAreaState;
  }
}
