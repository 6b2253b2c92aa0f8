/*
 * Wires its button to hide the reward start screen and show again the view that RewardsHandler
 * recorded as last active.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class CashBackButton : MonoBehaviour
{
    Button myButton;

    // Use this for initialization
    void Start()
    {
        myButton = GetComponent<Button>();
        myButton.onClick.AddListener(() => { BackToLastMenu(); });
    }

    void BackToLastMenu()
    {
        RewardsHandler.Instance.rewardStartScreen.SetActive(false);
        RewardsHandler.Instance.lastActiveView.SetActive(true);
    }
}
