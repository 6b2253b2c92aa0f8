/*
 * Each time this screen is enabled, asks the ad manager to request a rewarded video, if an ad
 * manager exists.
 */
using UnityEngine;

public class CashStartScreen : MonoBehaviour
{
    void OnEnable()
    {
        if (AdManager.I)
        {
            AdManager.I.RequestRewardedVideo();
        }
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
