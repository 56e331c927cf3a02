/*
 * Runs a lap-based race over checkpoints found among this object's children: each reached
 * checkpoint updates progress and score, and reaching checkpoint 0 right after the last one
 * completes a lap. Awake wires PlayerLogic failure and turn-light events, popup reset requests and
 * animation start/stop events to this class through static delegates. At a lap's end the time is
 * saved, the player returns to checkpoint 0, and a signals popup followed by the end-lap popup
 * starts the next lap. Progress goes to listeners through static actions, and Update accumulates
 * move time and refreshes segment progress about once a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameLogic : MonoBehaviour
{
    public enum FailReason
    {
        SpeedLimit,
        OutOfRoad,
        CrossPattern,
        StopInsidePattern,
        CrossZebra,
        TrafficLight
    }

    public enum ShowLight
    {
        Show,
        Hide
    }

    public const string TAG_PLAYER = "Player";
    public const string TAG_BORDER = "Border";
    public const string TAG_STREET = "Street";
    public const string TAG_BOY = "Boy";

    /// <summary>
    /// Static and shared with other classes; gameScore is set to currentLap at start and on reset,
    /// then to currentLap plus the checkpoint index as points are reached.
    /// </summary>
    public static int gameScore = 0;
    public static int currentLap = 0;
    public static float moveTime = 0;

    /// <summary>
    /// Receives raceProgress and pointDistanceProgress times ten; LapsProgressUpdate receives
    /// currentLap and gameScore.
    /// </summary>
    public static System.Action<float, float> RaceProgressUpdate;
    public static System.Action<int, int> LapsProgressUpdate;

    public static bool isRaceStarted = false;

    [SerializeField] private List<GameObject> LapBorders;
    [SerializeField] private Timer Timer;
    [SerializeField] private AudioClip scoreSound;

    private List<CheckPoint> checkPoints = new List<CheckPoint>();
    /// <summary>
    /// previous_point is the checkpoint just before the last one reached, wrapping to the last;
    /// nextPoint is the one after it, wrapping to index 0.
    /// </summary>
    private CheckPoint previous_point;
    private CheckPoint nextPoint;

    private int currentPointIndex;
    /// <summary>
    /// Stays 0 until a checkpoint is first reached, which keeps Update from computing segment
    /// progress against a null nextPoint.
    /// </summary>
    private float distanceBetweenPoints;


    [SerializeField] private GameObject player;
    private BikeControl playerController;
    private GameObject currentLapBorders;

    private bool isRestartProcessing = false;

    [SerializeField] private GameObject m_FuelPopUpMessage;
    public GameManager manager;

    /// <summary>
    /// Computed progress of movement throw intersection points.
    /// It is computed after last line point.
    /// This progress could be effect on score.
    /// </summary>
    private float raceProgress = 0;

    /// <summary>
    /// Computed progress of movement throw two nearest line points.
    /// This progress could be effect on score.
    /// Using this progress we can fix score when player is crossing points line.
    /// </summary>
    private float pointDistanceProgress = 0;

    void Awake()
    {
        AnimationEvents.onStartMove = OnStartMove;
        AnimationEvents.onStop = CheckPlayerStop;
        PauseMenu.onReset = () => { StartCoroutine(ResetPlayer()); };
        FailMessagePopup.onReset = () => { StartCoroutine(ResetPlayer()); };
        SubscribeOnPlayerFail();

        playerController = player.GetComponent<BikeControl>();

        // Checkpoint order follows the child hierarchy, and index 0 acts as the start and finish
        // line.
        checkPoints.AddRange(GetComponentsInChildren<CheckPoint>());
        foreach (var point in checkPoints)
        {
            // Each lambda captures its own foreach variable, so every checkpoint reports itself.
            point.OnReaching = () => { OnPointReached(point); };
        }
    }

    private void SubscribeOnPlayerFail()
    {
        PlayerLogic.onLeaveRoad = () => { OnPlayerFailed(FailReason.OutOfRoad); };
        PlayerLogic.onOverSpeed = () => { OnPlayerFailed(FailReason.SpeedLimit); };
        PlayerLogic.onIntersectingPattern = () => { OnPlayerFailed(FailReason.CrossPattern); };
        PlayerLogic.onFailedZebraCross = () => { OnPlayerFailed(FailReason.CrossZebra); };
        PlayerLogic.onFailTrafficLightRule = () => { OnPlayerFailed(FailReason.TrafficLight); };
        PlayerLogic.onEnableTurnLight = () => { ShowTurnLight(true); };
        PlayerLogic.onDisbleTurnLight = () => { ShowTurnLight(false); };
    }

    private void ShowTurnLight(bool value)
    {
        playerController.ShowTurnLight(value);
    }

    void Start()
    {
        gameScore = currentLap;

        UpdateProgress();
        LoadActualLapBorders();
        GameUI.ToggleSignalsPopup(true, OnSignalsCheckedInStart);
    }

    private void OnStartMove()
    {
        if (!isRaceStarted)
        {
            moveTime = 0;
            isRaceStarted = true;
        }
    }

    /// <summary>
    /// A reached point counts only when previous_point is marked reached, so skipping a checkpoint
    /// scores nothing. Example with 4 points: reaching index 2 after index 1 gives raceProgress 2/4
    /// = 0.5 and gameScore = currentLap + 2.
    /// </summary>
    private void OnPointReached(CheckPoint point)
    {
        if (previous_point != null)
        {
            // Only the flag of the former previous_point is cleared; the flags of other
            // checkpoints are left unchanged.
            previous_point.isReached = false;
        }

        currentPointIndex = checkPoints.IndexOf(point);

        if (currentPointIndex > 0)
        {
            previous_point = checkPoints[currentPointIndex - 1];

            if (currentPointIndex < checkPoints.Count - 1)
            {
                nextPoint = checkPoints[currentPointIndex + 1];
            }
            else
            {
                nextPoint = checkPoints[0];
            }
        }
        else
        {
            // Index 0 wraps back to the last checkpoint, and nextPoint is index 1, so at least two
            // checkpoints are required.
            previous_point = checkPoints[checkPoints.Count - 1];
            nextPoint = checkPoints[0 + 1];

            if (previous_point.isReached)
            {
                OnLapCompleted();
            }
        }

        distanceBetweenPoints = Vector3.Distance(point.transform.position, nextPoint.transform.position);
        pointDistanceProgress = 0;

        if (previous_point.isReached)
        {
            // Example: 8 checkpoints with index 6 reached gives 0.75; reaching index 0 sets it to
            // 0.
            raceProgress = (float)currentPointIndex / checkPoints.Count;

            // At index 0 the score is left alone; StartNextLap updates it after currentLap has
            // been incremented.
            if (currentPointIndex != 0)
            {
                UpdateGameScore();
            }

            AudioPlayer.PlaySound(scoreSound);
        }
    }

    private void OnLapCompleted()
    {
        // With no save data the lap time is not stored, but the lap still ends.
        if (SaveGame.data != null)
        {
            // Times are stored by lap index; appending lands at currentLap only when every earlier
            // lap is already saved. An existing entry is replaced only by a smaller moveTime.
            if (SaveGame.data.completedLaps.Count <= currentLap)
            {
                Debug.Log("New Result Added");
                SaveGame.data.completedLaps.Add(moveTime);
            }
            else
            {
                Debug.Log("Updating result");
                if (SaveGame.data.completedLaps[currentLap] > moveTime)
                {
                    Debug.Log("Result Updated");
                    SaveGame.data.completedLaps[currentLap] = moveTime;
                }
            }

            SaveGame.SaveData();
        }

        StopPlayer();
        GameUI.ToggleSignalsPopup(true, OnSignalsCheckedInFinish);
    }

    private void OnSignalsCheckedInStart()
    {
        moveTime = 0;
        this.Timer.OnTimeUpdated(moveTime);
    }

    private void OnSignalsCheckedInFinish()
    {
        // The callback runs when the next-level button is pressed; currentLap is incremented first
        // so that the borders and score use the new lap.
        GameUI.ShowEndLapPopup(currentLap, moveTime, gameScore, manager.cardNumber, () =>
        {
            currentLap++;
            StartNextLap();
        });
    }

    private void StartNextLap()
    {
        UpdateGameScore();
        LoadActualLapBorders();
        GameUI.ToggleSignalsPopup(true, OnSignalsCheckedInStart);
    }

    /// <summary>
    /// isRestartProcessing is cleared only at the end, so further failure messages stay suppressed
    /// until the reset finishes.
    /// </summary>
    public IEnumerator ResetPlayer(float delay = 0.5f)
    {
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }

        ResetCheckpoints();

        isRaceStarted = false;
        raceProgress = 0;
        moveTime = 0;
        pointDistanceProgress = 0;

        PlayerLogic.isInsidePattern = false;
        StopPlayer();
        UpdateProgress();
        isRestartProcessing = false;
        manager.ResetUI();
    }

    private void StopPlayer()
    {
        playerController.gameObject.SetActive(false);
        // The player is placed at checkpoint 0's x and z, at a fixed height of 0.61 and a yaw of
        // 90 degrees, while the controller's object is inactive.
        player.transform.position = new Vector3(checkPoints[0].transform.position.x, 0.61f, checkPoints[0].transform.position.z);
        player.transform.localEulerAngles = new Vector3(0, 90f, 0);
        playerController.gameObject.SetActive(true);
    }

    /// <summary>
    /// Uses nextPoint, which stays null until some checkpoint has been reached.
    /// </summary>
    public void MovePlayerToNextPoint()
    {
        playerController.gameObject.SetActive(false);
        player.transform.position = new Vector3(nextPoint.transform.position.x, 0.61f, nextPoint.transform.position.z);
        player.transform.localEulerAngles = new Vector3(0, 90f, 0);
        playerController.gameObject.SetActive(true);
    }

    private void ResetCheckpoints()
    {
        foreach (var point in checkPoints)
        {
            point.isReached = false;
        }

        // The score falls back to the lap number, dropping any checkpoint points gained in this
        // lap.
        gameScore = currentLap;
        raceProgress = 0;
    }

    private void CheckPlayerStop()
    {
        // Runs on the stop animation event; stopping inside an intersection pattern is a failure.
        if (PlayerLogic.isInsidePattern)
        {
            //stop in area of intersection;
            PlayerLogic.isInsidePattern = false;
            OnPlayerFailed(FailReason.StopInsidePattern);
        }
    }

    private void OnPlayerFailed(FailReason fail_reason)
    {
        // Only the first failure shows a message until ResetPlayer clears the flag; the turn-light
        // and fuel popup steps below run on every failure.
        if (!isRestartProcessing)
        {
            isRestartProcessing = true;

            GameUI.ShowMessage(fail_reason);
        }

        PlayerLogic.onDisbleTurnLight();
        m_FuelPopUpMessage.SetActive(false);
        m_FuelPopUpMessage.GetComponent<Animator>().enabled = false;
    }

    private void LoadActualLapBorders()
    {
        if (currentLapBorders != null)
        {
            Destroy(currentLapBorders);
        }

        // LapBorders needs one entry for each lap index that is reached.
        currentLapBorders = Instantiate(LapBorders[currentLap]);
    }

    private void UpdateGameScore()
    {
        // Example: lap 1 at checkpoint 3 gives a score of 4.
        gameScore = currentLap + currentPointIndex;
        UpdateProgress();
    }

    private void UpdateProgress()
    {
        if (RaceProgressUpdate != null)
        {
            RaceProgressUpdate(raceProgress, pointDistanceProgress * 10f);
        }

        if (LapsProgressUpdate != null)
        {
            LapsProgressUpdate(currentLap, gameScore);
        }

        // (currentLap + 1) % 2 == 1 holds for even laps such as 0 and 2. Example: raceProgress
        // 0.625 with no segment progress gives 62.5, which rounds to 63 and exceeds 60, so the
        // fuel popup shows.
        if ((currentLap + 1) % 2 == 1 && Mathf.RoundToInt(raceProgress * 100f + pointDistanceProgress * 10f) > 60)
        {
            m_FuelPopUpMessage.SetActive(true);
            m_FuelPopUpMessage.GetComponent<Animator>().enabled = true;
        }
    }

    private float _update_timer = 0;
    /// <summary>
    /// Segment progress and the timer display refresh about once per second, not every frame.
    /// </summary>
    private float _update_interval = 1;

    void Update()
    {
        if (isRaceStarted)
        {
            moveTime += Time.deltaTime;
        }

        _update_timer += Time.deltaTime;

        if (_update_timer > _update_interval)
        {
            _update_timer = 0;
            this.Timer.OnTimeUpdated(moveTime);

            if (distanceBetweenPoints > 0)
            {
                // Fraction of the current segment covered; for example, with a segment of 10 and
                // the player 4 from nextPoint it is 0.6. It is negative when the player is farther
                // away than the segment length.
                float progress = (distanceBetweenPoints - Vector3.Distance(player.transform.position, nextPoint.transform.position)) / distanceBetweenPoints;

                // The value only rises within a segment and is reset to 0 at each checkpoint, so
                // riding backwards never lowers it.
                if (progress > pointDistanceProgress)
                {
                    pointDistanceProgress = progress;
                    UpdateProgress();
                }
            }
        }
    }
}
