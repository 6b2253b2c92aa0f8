/*
 * Stores the chosen level in PlayerPrefs, loads the gameplay scene, ends matches through
 * GameManager, and tracks match state in flags that Update polls each frame; other components
 * reach it through GPGSActions.I. The waiting-room and disconnect handlers set or clear
 * _isGameInProgress, and Update consumes it by loading the scene once. Received messages are
 * decoded as UTF-8 and time-stamped from the MP_GameManager on the same GameObject. A "PlayerQuit"
 * message sets _isGameOver and that manager's disconnectQuit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GPGSActions : ALRORIOSingleton<GPGSActions>
{
    public string lead_ID;

    public string _lastReceivedMessage = string.Empty;
    public bool _isGameInProgress = false;
    public bool _isGameOver = false;
	bool callOverOnce = false;

    public void AuthUser()
    {
    }

    public void ShowLeaderboard(string leaderboardID)
    {
    }

    public void LoadScoresForLeaderboard(string lead_ID)
    {
    }

    public void SubmitLeaderboardScore(int score)
    {
    }

    public void SubmitScoreForLeaderboard(string lid, int score)
    {
    }

    public void ShowLeaderboards()
    {
    }

    public void GetLeaderBoardMeta()
    {
    }

    public void StartQuickMatch()
    {
    }

    public string GetCurrentParticipantId()
    {
        return string.Empty;
    }

    public void ShowShare(string url)
    {
    }

    public void SendMessageUnreliable()
    {
    }

    public void SendTransformUnreliable(string code, float ppX, float ppY, float ppZ, float prX, float prY, float prZ, float pvX, float pvY, float pvZ, float swI, float gI, float bI, bool forward, int lcp)
    {
    }

    public void SendInputUnreliable(float steer, float throttle, float brake)
    {
    }

    public void SendPositionUnreliable(bool status)
    {
    }

    public void SendQuitUnreliable()
    {
    }

    public void SendCarIdReliable(int carIndex)
    {
    }

    public void LeaveRoom()
    {
    }

    void Start()
    {
    }

    public bool IsSignedIn()
    {
        // Reports signed in on every call.
        return true;
    }

    public void QuickSceneMatch(string levelNum)
    {
        // Both keys get the same string, e.g. levelNum "3" stores "Level 3", under keys built from
        // PlayersList's prefix.
        PlayerPrefs.SetString(PlayersList.Instance.getPrefsPrefix() + "SceneIndex", "Level " + levelNum);
        PlayerPrefs.SetString(PlayersList.Instance.getPrefsPrefix() + "SelectedLevelGameObjectName", "Level " + levelNum);

        // No scene load here; Update loads GameSceneSP once _isGameInProgress turns true while
        // isSingle is false.
        isSingle = false;
    }

    public void QuickSceneMatchSingle(string levelNum)
    {
        PlayerPrefs.SetString(PlayersList.Instance.getPrefsPrefix() + "SceneIndex", "Level " + levelNum);
        PlayerPrefs.SetString(PlayersList.Instance.getPrefsPrefix() + "SelectedLevelGameObjectName", "Level " + levelNum);

        isSingle = true;
        SceneManager.LoadScene("GameSceneSP");
    }

    public void QuitMatchMainMenu()
    {
       
    }

    public void QuitMatch()
    {
        // Resets time to normal speed before ending the match as a failure.
        Time.timeScale = 1;

        AdManager.I.DisplayBanner();
        GameManager.I.EndGame("Fail");
    }

    public void QuitMatchNoAdSwitch()
    {
        Time.timeScale = 1;
        GameManager.I.EndGame("Fail");
    }
    
    void Update()
    {
        // Clearing the flag right after the load makes it happen once per waiting-room success;
        // single-player is excluded because QuickSceneMatchSingle loads the scene itself.
        if (_isGameInProgress == true && !isSingle)
        {
            SceneManager.LoadScene("GameSceneSP");
            _isGameInProgress = false;
        }

        // callOverOnce is only ever set to true, so this branch runs the first time game over is
        // seen by this instance.
        if (_isGameOver == true && !callOverOnce)
        {
            _isGameInProgress = false;
            callOverOnce = true;
        }
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    void onWaitingRoomCompletedEvent(bool didSucceed)
    {
        _isGameInProgress = didSucceed;
    }

    void onDisconnectedOrLeftRoom()
    {
        _isGameInProgress = false;
    }

    void onRealTimeMessageReceivedEvent(string senderParticipantId, byte[] message)
    {
        string syncMsg = System.Text.Encoding.UTF8.GetString(message);
        _lastReceivedMessage = syncMsg;
        // Requires an MP_GameManager on the same GameObject; its timeSinceStart is the receive
        // time.
        _lastMessageTime = gameObject.GetComponent<MP_GameManager>().timeSinceStart;

        if (syncMsg == "PlayerQuit")
        {
            _isGameOver = true;
            gameObject.GetComponent<MP_GameManager>().disconnectQuit = true;
        }
    }

    public float _lastMessageTime;
    public bool isSingle;
}
