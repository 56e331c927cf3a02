/*
 * A pausing popup that explains why a lap failed. The reason's integer value indexes failMessages,
 * so the list order must follow the enum. The popup appears after half a second, and Restart
 * raises onReset before hiding the popup, which unpauses the game.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FailMessagePopup : Popup
{
	[SerializeField]
	private List<string> failMessages; 
	[SerializeField]
	private Button Restart;
	[SerializeField]
	private Text Message;

	public static Action onReset;

	private void Awake()
	{
		Restart.onClick.AddListener(() =>
		{
			if (onReset != null)
			{
				onReset();
			}
			gameObject.SetActive(false);
		});
	}

	public IEnumerator ShowingMessage(GameLogic.FailReason reason)
	{
		Message.text = failMessages[(int)reason];
		yield return new WaitForSeconds(0.5f);
		gameObject.SetActive(true);
	}
}
