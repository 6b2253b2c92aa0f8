/*
 * Feeds the first-person controller's move input and head-bob frequency into the character's
 * Animator, setting both the Walking parameter and the playback speed each frame. One second after
 * Start it parents the head volume to the placeholder and tilts it slightly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ThirdPersonController : MonoBehaviour {

    public Animator charAnimator;
    public FP_Controller fpc;

    public Transform headVolume;
    public Transform headPlaceholder;
    public Vector3 moveInfo;
    public FP_CameraLook fpcam;
    public float bobCycle;
    public GameObject mainCam;
    public GameObject uiCam;
    public GameObject playerCanvas;

    void Start () {
        fpc = this.gameObject.GetComponent<FP_Controller>();
        fpcam = this.gameObject.GetComponent<FP_CameraLook>();

        StartCoroutine(PlayerHeadInit());
    }

    IEnumerator PlayerHeadInit()
    {
        yield return new WaitForSeconds(1f);
        headVolume.parent = headPlaceholder;
        headVolume.localEulerAngles = new Vector3(355, 0, 0);
    }
	
	void Update () {
        if (fpc != null)
        {
            moveInfo = fpc.playerInput.MoveInput();
            bobCycle = fpcam.headBob.BobFrequency;

            if (moveInfo != Vector3.zero)
            {
                // Only the z input counts and its sign is dropped: bob frequency 2 with z = -0.5
                // gives 1; sideways-only input gives 0, which also sets the animator speed to 0.
                float animSpeed = Mathf.Abs(bobCycle * moveInfo.z);
                charAnimator.SetFloat("Walking", animSpeed);
                charAnimator.speed = animSpeed;
            }
            else
            {
                charAnimator.SetFloat("Walking", 0);
                charAnimator.speed = 1;
            }
        }
	}
}
