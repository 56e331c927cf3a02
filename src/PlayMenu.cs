/*
 * Mode selection panel: Test opens the test menu and Home returns to the main menu, while the
 * Patrol button is made non-interactable every time the panel is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayMenu : MonoBehaviour
{
	[SerializeField]
	private Button Test;
	[SerializeField]
	private Button Patrol;
	[SerializeField]
	private Button Home;

	void Awake()
	{
	}

	// Use this for initialization
	void Start ()
	{
		Home.onClick.AddListener(() =>
		{
			Interface.instance.SwitchMenu(Interface.instance.MainMenu);
		});

		Test.onClick.AddListener(() =>
		{
			Interface.instance.SwitchMenu(Interface.instance.TestMenu);
		});
	}

	void OnEnable()
	{
		Interface.currentMenu = gameObject;
		Patrol.interactable = false;
	}

	// Update is called once per frame
	void Update ()
	{
		
	}
}
