/*
 * Holds the menu panels and switches between them. Each menu records itself in currentMenu from
 * its OnEnable, so SwitchMenu hides whatever is shown and the newly enabled menu takes its place.
 * currentMenu must be set before the first switch. On start a splash screen shows for three
 * seconds, and then the saved volume is applied.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Interface : MonoBehaviour {

	public static Interface instance;

	public static GameObject currentMenu;

	public MainMenu MainMenu;
	public PlayMenu PlayMenu;
	public TestMenu TestMenu;
	public AwardsMenu AwardsMenu;
	public HelpMenu HelpMenu;
	public SettingsMenu SettingsMenu;

	[SerializeField]
	private Image SplashScreen;


	void Awake()
	{
		instance = this;
	}
	// Use this for initialization
	IEnumerator Start ()
	{
		yield return ShowSplashScreenForSeconds(3);
		AudioListener.volume = SaveGame.data.soundVolume;
	}

	IEnumerator ShowSplashScreenForSeconds(float seconds)
	{
		SplashScreen.gameObject.SetActive(true);
		yield return new WaitForSeconds(seconds);
		SplashScreen.gameObject.SetActive(false);
	}

	public void SwitchMenu(Component menu)
	{
		Debug.Log("Switched from " + currentMenu.name + " to " + menu.name);
		currentMenu.gameObject.SetActive(false);
		menu.gameObject.SetActive(true);
	}
}
