/*
 * In-game pause popup; as a Popup, showing it freezes time and audio and hiding it restores both.
 * Close and Resume just hide it, Restart raises onReset first, and Exit loads MainScene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class PauseMenu : Popup
{
	[SerializeField]
	private Button Restart;
	[SerializeField]
	private Button Resume;
	[SerializeField]
	private Button Exit;
	[SerializeField]
	private Button Close;

	public static Action onReset;

	void Start()
	{
		Close.onClick.AddListener(() =>
		{
			Pause(false);
		});

		Restart.onClick.AddListener(() =>
		{
			if (onReset != null)
			{
				onReset();
			}
			Pause(false);
		});

		Resume.onClick.AddListener(() =>
		{
			Pause(false);
		});

		Exit.onClick.AddListener(() =>
		{
			SceneManager.LoadScene("MainScene");
		});


	}


	public void Pause(bool isPause)
	{

		gameObject.SetActive(isPause);
	}
}
