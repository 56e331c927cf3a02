/*
 * Cycles a traffic light through its materials on timers and fails the player for being in the
 * bike stop zone while the light is not green. Zone entry and exit arrive as callbacks from
 * BikeStopZone, and Update advances the light and repeats the check every frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TrafficLightLogic : MonoBehaviour {

	[SerializeField]
	private BikeStopZone bikeStopZone;
	[SerializeField]
	private List<Material> Signals;
	[SerializeField]
	private MeshRenderer rend;

	[Space(20)]
	[SerializeField]
	private float redSignalDelay = 4;
	[SerializeField]
	private float yellowSignalDelay = 1.5f;
	[SerializeField]
	private float greenSignalDelay = 6;

	public bool isGreenSignal;

	public bool isPlayerOnStopZone;
	/// <summary>
	/// timer and signalsChangeTime both start at zero, so the first Update applies material 0
	/// immediately.
	/// </summary>
	float timer;
	int signalIndex;
	float signalsChangeTime;

	void Awake()
	{
		bikeStopZone.PlayerEntered = OnPlayerEntered;
		bikeStopZone.PlayerExit = OnPlayerExit;
	}

    void Start()
    {
         
    }

	void OnPlayerEntered()
	{
		isPlayerOnStopZone = true;
		if (!isGreenSignal)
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
        PlayerLogic.onFailTrafficLightRule();
	}


	// Update is called once per frame
	void Update () 
	{
		timer += Time.deltaTime;
		if (timer > signalsChangeTime)
		{
			timer = 0;
			rend.material = Signals[signalIndex];
			// Green is the material at index 2. The delay set next belongs to the index being
			// shown, so index 0 lasts redSignalDelay, index 1 lasts yellowSignalDelay and index 2
			// lasts greenSignalDelay.
			isGreenSignal = signalIndex == 2;
			SetSignalChangeDelay();
			signalIndex++;
			if (signalIndex == Signals.Count)
			{
				signalIndex = 0;
			}	
		}

		// Staying in the zone when the light turns non-green fails once, as Fail clears the flag.
		if (isPlayerOnStopZone)
		{
			if (!isGreenSignal)
			{
                Fail();
			}
        }
	}

	void SetSignalChangeDelay()
	{
        switch (signalIndex)
        {
            case 0:
                signalsChangeTime = redSignalDelay;
                break;
            case 1:
                signalsChangeTime = yellowSignalDelay;
                break;
            case 2:
                signalsChangeTime = greenSignalDelay;
                break;
            default:
                signalsChangeTime = 5;
                break;
        }
	}
}
