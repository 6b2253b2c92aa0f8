/*
 * Runs a five-second countdown that keeps the watch button disabled while the label shows the time
 * left. It then enables the button, which starts the reward video through RewardsHandler.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;

public class CashWatchButton : MonoBehaviour
{
    Button myButton;
    Text watchLabel;
    string watchText = "WATCH NOW";
    float waitTime = 5f;
    float timer;

    void OnEnable()
    {
        // Resetting here rather than in Start restarts the wait each time the object is enabled
        // again.
        timer = waitTime;
    }

    // Use this for initialization
    void Start()
    {
        myButton = GetComponent<Button>();
        watchLabel = GetComponentInChildren<Text>();
        if (RewardsHandler.Instance)
        {
            StartCoroutine(RegisterButtonDelayed());
        }
        myButton.onClick.AddListener(() => { RewardedVideo(); });
    }

    IEnumerator RegisterButtonDelayed()
    {
        yield return new WaitForSeconds(0.05f);
        RewardsHandler.Instance.RegisterButton(this.gameObject);
    }


    void RewardedVideo()
    {
        RewardsHandler.Instance.StartRewardVideo();
    }

    void Update()
    {
        // Without a child Text the countdown never runs, and the button keeps its initial
        // interactable state.
        if (watchLabel)
        {
            timer -= Time.deltaTime;
            if (timer > 0)
            {
                myButton.interactable = false;
                // F1 shows one decimal, so 3.26 seconds left reads WAIT 3.3s.
                watchLabel.text = "WAIT " + timer.ToString("F1") + "s";
            }
            else
            {

                // Clamping at zero stops the timer from falling further once the wait is over.
                timer = 0;
                myButton.interactable = true;
                watchLabel.text = watchText;
            }

        }
    }
}
