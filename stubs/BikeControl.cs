// Stand-in for BikeControl, the bike's vehicle-physics script from an outside asset (ControlMode.cs
// came from the same one). There are no wheels or engine here: the player's input, passed on by the
// host, rides the bike straight to a point at a speed, and the speed is measured from how far the
// bike moved, as the game reads it.
using UnityEngine;

public class BikeControl : MonoBehaviour
{
    /// <summary>
    /// The bike's speed in km/h, measured each frame from how far its transform moved.
    /// </summary>
    public float speed;

    [SerializeField]
    private GameObject turnLight;

    private Vector3 lastPosition;
    private Vector3 target;
    private float targetSpeed;

    public bool isRiding { get; private set; }

    /// <summary>
    /// The player's input: ride straight to the point at kmh, frame by frame.
    /// </summary>
    public void RideTo(Vector3 point, float kmh)
    {
        target = point;
        targetSpeed = kmh;
        isRiding = true;
    }

    public void StopRiding()
    {
        isRiding = false;
    }

    public void ShowTurnLight(bool value)
    {
        turnLight.SetActive(value);
    }

    /// <summary>
    /// A move while the bike was inactive (to a checkpoint) is not speed, and it ends the ride.
    /// </summary>
    void OnEnable()
    {
        lastPosition = transform.position;
        isRiding = false;
    }

    void Update()
    {
        // A frame with no time (the game paused) keeps the last speed.
        if (Time.deltaTime <= 0)
        {
            return;
        }
        if (isRiding)
        {
            var way = target - transform.position;
            float step = targetSpeed / 3.6f * Time.deltaTime;
            if (way.magnitude <= step)
            {
                transform.position = target;
                isRiding = false;
            }
            else
            {
                transform.rotation = Quaternion.LookRotation(way);
                transform.position += way.normalized * step;
            }
        }
        speed = Vector3.Distance(lastPosition, transform.position) / Time.deltaTime * 3.6f;
        lastPosition = transform.position;
    }
}
