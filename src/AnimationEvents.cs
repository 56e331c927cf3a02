/*
 * Relays animation events to the static onStartMove and onStop callbacks, and does nothing when a
 * callback is unassigned.
 */
using UnityEngine;
using System;

public class AnimationEvents : MonoBehaviour {
	public static Action onStartMove;
	public static Action onStop;

	public void OnStartMoveAnimationEvent()
	{
		if (onStartMove != null)
		{
			onStartMove();
		}
	}

	public void OnStopAnimationEvent()
	{
		if (onStop != null)
		{
			onStop();
		}
	}

}
