/*
 * Test mode menu: opening it unlocks lap buttons from the saved count of completed laps, and the
 * difficulty buttons load the road scene at the next unplayed lap. Each Load method sets
 * GameLogic.currentLap before loading the scene, so the scene reads the lap chosen here.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TestMenu : MonoBehaviour
{
	[SerializeField]
	private Button Beginners;
	[SerializeField]
	private Button Intermediate;
	[SerializeField]
	private Button Advanced;
	[SerializeField]
	private List<Button> BeginnerLaps;
	[SerializeField]
	private List<Button> IntermediateLaps;
	[SerializeField]
	private List<Button> AdvancedLaps;
	[SerializeField]
	private Button Close;
	[SerializeField]
	private Button Home;


	// Use this for initialization
	void Start ()
	{
		Close.onClick.AddListener(() =>
		{
			Interface.instance.SwitchMenu(Interface.instance.PlayMenu);
		});

		Home.onClick.AddListener(() =>
		{
			Interface.instance.SwitchMenu(Interface.instance.MainMenu);
		});

        // All three difficulty buttons share one handler, so each one resumes at the same lap.
        Beginners.onClick.AddListener(() =>
        {
            LoadLastAwailable();
		});

		Intermediate.onClick.AddListener(() =>
		{
            LoadLastAwailable();

        });

		Advanced.onClick.AddListener(() =>
		{
            LoadLastAwailable();

        });
 	}

	void OnEnable()
	{
		Debug.Log("TestMenu enabled");
		UnLockLevels();
		Interface.currentMenu = gameObject;
	}
	
	// Update is called once per frame
	void Update ()
	{
        
	}

	public void LoadBeginner(int lap)
	{
		GameLogic.currentLap = lap;
        SceneManager.LoadScene("Scene1Road");
    }

    public void LoadIntermediate(int lap)
    {
		// Lap numbers are scaled by level: lap 2 becomes 4 here and 6 in LoadAdvanced.
		GameLogic.currentLap = lap * 2;
        SceneManager.LoadScene("Scene1Road");

	}

	public void LoadAdvanced(int lap)
	{
		GameLogic.currentLap = lap * 3;
        SceneManager.LoadScene("Scene1Road");

	}

    public void LoadLastAwailable()
    {
		// The completed-lap count is the index of the next lap, so with 5 laps done, lap index 5
		// is loaded.
		GameLogic.currentLap = SaveGame.data.completedLaps.Count;
        SceneManager.LoadScene("Scene1Road");
    }

	void UnLockLevels()
	{
		int amount = SaveGame.data.completedLaps.Count;
		
		// Each completed lap i unlocks beginner button i+1, intermediate button i-6 and advanced
		// button i-13. With 8 laps done, i=7 unlocks beginner 8 and intermediate 1. The
		// Intermediate button becomes usable from 7 laps and Advanced from 14. Buttons are only
		// ever enabled here, and each unlocked button hides its first child.
		for (int i = 0; i < amount; i++)
		{
			int beginnerIndex = i + 1;
			int intermediateIndex = i - 7 + 1;
			int advancedIndex = i - 14 + 1;

			if (beginnerIndex >= 0)
			{
				if (beginnerIndex < BeginnerLaps.Count)
				{
					BeginnerLaps[beginnerIndex].interactable = true;
					BeginnerLaps[beginnerIndex].transform.GetChild(0).gameObject.SetActive(false);
				}
			}

			if (intermediateIndex >= 0)
			{
				Intermediate.interactable = true;
				if (intermediateIndex < IntermediateLaps.Count)
				{
					IntermediateLaps[intermediateIndex].interactable = true;
					IntermediateLaps[intermediateIndex].transform.GetChild(0).gameObject.SetActive(false);

				}
			}

			if (advancedIndex >= 0)
			{
				Advanced.interactable = true;
				if (advancedIndex < AdvancedLaps.Count)
				{
					AdvancedLaps[advancedIndex].interactable = true;
					AdvancedLaps[advancedIndex].transform.GetChild(0).gameObject.SetActive(false);

				}
			}
		}
	}
}
