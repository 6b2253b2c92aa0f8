/*
 * Counts down from startTime each frame, showing one decimal, and reveals the back and retry
 * buttons once below 0.1 seconds. ResetTime hides them and restarts the count.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoomConnectionUI : MonoBehaviour {

    public float timeLeft;
    public float startTime = 10.0f;

    public GameObject backButton;
    public GameObject retryButton;

    public Text counterLabel;

	void Start () 
	{
        backButton.SetActive(false);
        retryButton.SetActive(false);

        timeLeft = startTime;
    }
	
	void Update () 
	{
        timeLeft -= Time.deltaTime;

        // Clamps to 0 so the label rests at 0.0 instead of going negative.
        if (timeLeft < 0.1f)
        {
            timeLeft = 0;
            backButton.SetActive(true);
            retryButton.SetActive(true);
        }

        counterLabel.text = timeLeft.ToString("F1");
	}

    public void ResetTime()
    {
        backButton.SetActive(false);
        retryButton.SetActive(false);
        
        timeLeft = startTime;
    }
}
