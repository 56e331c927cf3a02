/*
 * Formats times as minutes and seconds: 125.7 s gives 02:05, and minutes keep counting past 59, so
 * 3700 s gives 61:40.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour {

	private Text timeText;

	public static string TimeToString(float time)
	{
		TimeSpan t = TimeSpan.FromSeconds(time);
		return string.Format("{0:00}:{1:00}", (int)t.TotalMinutes, t.Seconds);
	}

	void Awake () {
		timeText = GetComponent<Text>();
	}

	public void OnTimeUpdated(float time)
	{
		timeText.text =  TimeToString(time);
	}
}
