/*
 * Receives lap updates from GameLogic through the delegate registered in Awake, writes the score,
 * and shows the first lapsCompleted indicators; with 3 laps, indicators 0 to 2 are active and the
 * rest are hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LapProgress : MonoBehaviour
{

[SerializeField]
	private List<GameObject> lapIndicators = new List<GameObject>();

	[SerializeField]
	private Text gameScore;



	void Awake()
	{
		GameLogic.LapsProgressUpdate = SetLapProgress;		
	}

	public void SetLapProgress(int lapsCompleted, int _gameScore)
	{
		int index = 0;
		foreach (GameObject progress in lapIndicators)
		{
			gameScore.text = _gameScore.ToString();	
			progress.SetActive(index < lapsCompleted);
			index++;
		}
	}
}
