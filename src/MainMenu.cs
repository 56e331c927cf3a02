/*
 * Main menu panel whose buttons switch to the play, awards, help and settings panels through
 * Interface, while Exit quits the application. Enabling it marks it as current, so the next switch
 * hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
	[SerializeField]
	private Button Play;
	[SerializeField]
	private Button Status;
	[SerializeField]
	private Button Help;
	[SerializeField]
	private Button Settings;
	[SerializeField]
	private Button Exit;


	// Use this for initialization
	void Awake()
	{
    }

	void Start ()
	{
		// Listeners are added in Start, which runs once per object, so reopening the menu does not
		// stack handlers.
		Play.onClick.AddListener(() =>
		{
			Interface.instance.SwitchMenu(Interface.instance.PlayMenu);
		});

		Status.onClick.AddListener(() =>
		{
			Interface.instance.SwitchMenu(Interface.instance.AwardsMenu);
		});

		Help.onClick.AddListener(() =>
		{
			Interface.instance.SwitchMenu(Interface.instance.HelpMenu);
		});

		Settings.onClick.AddListener(() =>
		{
			Interface.instance.SwitchMenu(Interface.instance.SettingsMenu);
		});

		Exit.onClick.AddListener(() =>
		{
			Debug.Log("Exitit game!");
			Application.Quit();
		});
	}

	void OnEnable()
	{
		Interface.currentMenu = gameObject;
	}

	// Update is called once per frame
	void Update ()
	{
		
	}
}
