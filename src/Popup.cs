/*
 * Base for popups that pause the game: time and audio stop while the popup is enabled and resume
 * when it is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Canvas))]
public abstract class Popup : MonoBehaviour
{
	protected virtual void OnEnable()
	{
		AudioListener.pause = true;
		Time.timeScale = 0;
	}

	protected virtual void OnDisable()
	{
		Time.timeScale = 1;
		AudioListener.pause = false;
	}
}
