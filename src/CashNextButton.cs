/*
 * Wires its button to hide its parent object and show RewardsHandler's last active view again,
 * returning from a reward screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class CashNextButton : MonoBehaviour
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
        transform.parent.gameObject.SetActive(false);
        RewardsHandler.Instance.lastActiveView.SetActive(true);
    }
}
