/*
 * Settings panel whose slider sets the audio volume live and stores it in the save data. The data
 * is written to disk when the panel is disabled, as happens when switching back home.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SettingsMenu : MonoBehaviour
{
	[SerializeField]
	private Button Home;
    [SerializeField]
    private Slider soundSlider;

    // Use this for initialization
    void Start ()
    {
        soundSlider.onValueChanged.AddListener((float newVal) =>
        {
            AudioListener.volume = newVal;
            SaveGame.data.soundVolume = newVal;
        });

		Home.onClick.AddListener(() =>
		{
			Interface.instance.SwitchMenu(Interface.instance.MainMenu);
		});
	}

	void OnEnable()
	{
        soundSlider.value = SaveGame.data.soundVolume;
		Interface.currentMenu = gameObject;
	}

    void OnDisable()
    {
        SaveGame.SaveData();
    }
}
