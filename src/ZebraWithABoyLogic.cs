/*
 * Walks a boy between waypoints and fails the player when the boy is on the crossing while the
 * player is in the stop zone, whichever of the two happens first. BikeStopZone reports both the
 * boy and the player through the callbacks set in Awake. Patrol, started in Start, steers the boy
 * one step per frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZebraWithABoyLogic : MonoBehaviour
{
	[SerializeField]
	private BikeStopZone bikeStopZone;
	[SerializeField]
	private List<Transform> waypoints;
	[SerializeField]
	private Boy boy;
	public bool isBoyOnRoad;
	public bool isPlayerOnStopZone;


	void Awake()
	{
		bikeStopZone.BoyEntered = OnBoyEnterRoad;
		bikeStopZone.BoyExit = OnBoyExitRoad;
	    bikeStopZone.PlayerEntered = OnPlayerEntered;
	    bikeStopZone.PlayerExit = OnPlayerExit;
    }

	Transform PickNextWaypoint(Transform currentWaypoint)
	{
        Vector3 fwd = boy.transform.TransformDirection(Vector3.forward);
        Transform nextWayPoint = currentWaypoint;
        // -10 lies below any dot product of unit vectors, so the first waypoint other than the
        // current one is always taken. The final pick is the waypoint most directly ahead of the
        // boy, and with no other waypoints the current one is returned.
        double maxDot = -10;
        foreach (Transform t in waypoints)
        {
            Vector3 direction = Vector3.Normalize(t.transform.position - boy.transform.position);
            float dot = Vector3.Dot(direction, fwd);
            if (dot > maxDot && t != currentWaypoint)
            {
                maxDot = dot;
                nextWayPoint = t;
            }
        }

        return nextWayPoint;
	}

	void Start()
	{
		StartCoroutine(Patrol());
	}

    Transform FindClosest(Vector3 pos)
    {
        // With no waypoints, this object's own transform is returned.
        Transform currWayPoint = transform;
        float distance = 100000;
        foreach (Transform t in waypoints)
		{
            float dist = Vector3.Distance(t.transform.position, pos);
            if (dist < distance)
            {
                distance = dist;
                currWayPoint = t;
            }
		}
        return currWayPoint;
	}

	//Move boy around world
	public IEnumerator Patrol()
	{
        Transform curWayPoint = FindClosest(boy.transform.position);
        while (true)
		{
            Vector3 waypointPosition = curWayPoint.transform.position;
            
            // Within 2 units the next waypoint is chosen, but this frame's step still aims at the
            // waypoint just reached.
            if (Vector3.Distance(waypointPosition, boy.transform.position) < 2)
            {
                curWayPoint = PickNextWaypoint(curWayPoint);
            }
            boy.MoveTowards(waypointPosition);

            yield return new WaitForEndOfFrame();
        }
	}

	void OnBoyEnterRoad()
	{
		isBoyOnRoad = true;
		if (isPlayerOnStopZone)
		{
			Fail(); 
		}
	}

	void OnBoyExitRoad()
	{
		isBoyOnRoad = false;
	}

	void OnPlayerEntered()
	{
		// This is set before the check, so a failure clears it.
		isPlayerOnStopZone = true;
		if (isBoyOnRoad)
		{
			Fail();	
		}
	}

	void OnPlayerExit()
	{
		isPlayerOnStopZone = false;
	}

	void Fail()
	{
		isPlayerOnStopZone = false;
		PlayerLogic.onFailedZebraCross();
	}
}
