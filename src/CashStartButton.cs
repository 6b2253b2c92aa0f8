/*
 * Registers its button with RewardsHandler shortly after start. When clicked, it asks
 * RewardsHandler to open the start-watch view, passing the button's parent.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;

public class CashStartButton : MonoBehaviour
{
    Button myButton;

    // Use this for initialization
    void Start()
    {
        myButton = GetComponent<Button>();
        // Registration happens only if a handler exists at Start; the click listener is added
        // either way.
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
        RewardsHandler.Instance.LoadStartWatchView(transform.parent.gameObject);

    }
}
