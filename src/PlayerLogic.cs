/*
 * Watches the player's bike once a race has started and raises static rule-violation events for
 * other code to handle. Start scales the speed limit by speedMultiplyer and stores its reciprocal
 * in the shared speedCorrection. In each frame, Update compares the bike speed with the limit.
 * When the bike is within the limit, Update checks road contact and the stopping animation at most
 * about once per second, using a downward ray and the animator's first layer.
 */
using System;
using UnityEngine;

public class PlayerLogic : MonoBehaviour
{

    public static Action onLeaveRoad;
    public static Action onOverSpeed;
    public static Action onIntersectingPattern;
    public static Action onFailedZebraCross;
    public static Action onFailTrafficLightRule;
    public static Action onEnableTurnLight;
    public static Action onDisbleTurnLight;

    public static float speedCorrection = 0;
    public static bool isInsidePattern = false;
    public static bool isEnableTurnLight = false;

    public float speedLimit;
    public float speedMultiplyer;

    private BikeControl bike;
    private RaycastHit hitToRoad;
    private Animator _animator;

    private float _update_timer = 0f;
    private float _update_interval = 1f;

    void Awake()
    {
        bike = GetComponent<BikeControl>();
        _animator = GetComponentInChildren<Animator> ();
    }

    void Start()
    {
        // Solving multiplyer conflit
        if (speedMultiplyer > 0)
        {
            // Example: a speedMultiplyer of 2 gives a speedCorrection of 0.5, while a zero or
            // negative multiplier falls back to 1 for both.
            speedCorrection = 1 / speedMultiplyer;
        } else
        {
            speedMultiplyer = 1;
            speedCorrection = 1;
        }            
        speedLimit = speedLimit * speedMultiplyer;
    }
    void Update()
    {
        if (GameLogic.isRaceStarted)
        {
            _update_timer += Time.deltaTime;
            // Overspeed fires every frame while over the limit, and the timer keeps growing, so
            // road and stop checks wait until speed drops.
            if (bike.speed > speedLimit)
            {
                // Over Speed
                if (onOverSpeed != null)
                    onOverSpeed();
            }
            else if (_update_timer > _update_interval)
            {
                _update_timer = 0; // Reset update timer
                if (!IsOnTheRoad())
                {
                    // Off the Road
                    if (onLeaveRoad != null)
                        onLeaveRoad();
                }    
                else
                {
                    CheckPlayerStop();
                }
            }
        }
    }

    bool IsOnTheRoad()
    {
        Ray ray = new Ray(transform.position, -transform.up);
        // RaycastAll gathers every hit below, so a street-tagged collider counts even when another
        // collider lies above it.
        RaycastHit[] hits =  Physics.RaycastAll(ray);
        foreach(RaycastHit hit in hits) {
            if(hit.collider.tag == GameLogic.TAG_STREET)
            {
                return true;
            }
        }
        return false;
    }

    void CheckPlayerStop()
    {
        AnimatorStateInfo stateInfo = _animator.GetCurrentAnimatorStateInfo(0);
        if (stateInfo.IsName("Back") || stateInfo.IsName("Stand"))
        {
            // Start Stopping
            if (AnimationEvents.onStop != null)
                AnimationEvents.onStop();
        }
    }
}
