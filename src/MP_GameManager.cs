/*
 * Gathers per-match references at Start: the GPGSActions on its own GameObject, and the player's
 * car with its Transform, Rigidbody and VehicleController. It also takes the CheckpointManager of
 * SimulatorManager's active level and hides the opponent end label. It also exposes a coroutine
 * that ends a disconnected match as a win, and a pass-through for showing a leaderboard.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using EVP;

public class MP_GameManager : MonoBehaviour
{
       public s_Waypoints opController;

    public GPGSActions mp;

    void Start()
    {
        mp = gameObject.GetComponent<GPGSActions>();
        playerCar = GameManager.I.playerObject;

        playerTransform = playerCar.GetComponent<Transform>();
        playerRigid = playerCar.GetComponent<Rigidbody>();

        // Keeps a VehicleController that is already set and looks one up only when none is.
        if (pvc == null)
        {
            pvc = playerCar.GetComponent<VehicleController>();
        }
        opponentEndLabel.SetActive(false);

        cm = SimulatorManager.I.currentActiveLevel.GetComponent<CheckpointManager>();
    }

    public bool mpEnabled;
    public Text msgDebug;
    public SteeringWheel sw;
    public GearBoxUI gearbox;

    public GameObject playerCar;
    private VehicleController pvc;
    public Transform playerTransform;
    public Rigidbody playerRigid;

    public GameObject otherPlayerCar;

    public float timeSinceStart;
    public float timeSinceLastMessage;
    public float msgTimeDiff;
   
    public float disconnectEndTime;
    public float disconnectNoticeTime;
    public Text disconnectTimer;
    public GameObject disconnectNotice;
    public bool disconnectQuit;

    IEnumerator EndGameDisconnected()
    {
        // Waits a tenth of a second, then clears inGame before leaving the room and ending with
        // "Win".
        yield return new WaitForSeconds(0.1f);
        GameManager.I.inGame = false;
        GPGSActions.I.LeaveRoom();
        GameManager.I.EndGame("Win");
        yield break;
    }
    public GameObject opponentEndLabel;

    void Update()
    {
    }

    public void ShowLeaderboardForEndless(string lid)
    {
        GPGSActions.I.ShowLeaderboard(lid);
    }

    public CheckpointManager cm;
}
