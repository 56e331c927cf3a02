/*
 * Shows the saved career totals each time the menu opens: ten points per completed lap, the summed
 * lap time, and a rank award picked by how many laps are done. OnEnable marks the menu as current
 * and rebuilds the display, and Home returns to the main menu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AwardsMenu : MonoBehaviour
{
	[SerializeField]
	private Button Home;
	[SerializeField]
	private List<GameObject> Awards;
	[SerializeField]
	private GameObject Rank;
	[SerializeField]
	private GameObject NoRank;

	public Text TimeText;
	public Text PointsText;

	private GameObject awards;

	// Use this for initialization
	void Start ()
	{
		Home.onClick.AddListener(() =>
		{
			Interface.instance.SwitchMenu(Interface.instance.MainMenu);
		});
	}

	void OnEnable()
	{
		Interface.currentMenu = gameObject;
		UpdateAwards();
	}

	void UpdateAwards()
	{
		float time = 0;
		float points = 0;
		foreach (float t in SaveGame.data.completedLaps)
		{
			points += 10;
			time += t;
		}
		PointsText.text = points.ToString();
		TimeText.text = Timer.TimeToString(time);
		SetRank();
	}

	void SetRank()
	{
		// Each threshold overwrites the one before it, so 7–13 laps give rank 0, 14–20 give rank
		// 1, 21 or more give rank 2, and fewer than 7 show NoRank; 15 laps end at rank 1.
		int laps = SaveGame.data.completedLaps.Count;
		int rank = -1;

		if (laps >= 7)
		{
			rank = 0;
		}
		if (laps >= 14)
		{
			rank = 1;
		}
		if (laps >= 21)
		{
			rank = 2;
		}
		// The award object of the last enable gives way to the new one.
		if (awards != null)
		{
			Destroy(awards);
		}
		if (rank >= 0)
		{
			awards = Instantiate(Awards[rank]);
		}
		else
		{
			awards = Instantiate(NoRank);
		}

		awards.transform.SetParent(Rank.transform, false);
	}
}
