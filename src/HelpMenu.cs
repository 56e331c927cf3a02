/*
 * Help panel that marks itself as the current menu when shown; Home returns to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HelpMenu : MonoBehaviour
{
	[SerializeField]
	private Button Home;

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
	}
}
