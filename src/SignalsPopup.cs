/*
 * Pausing checklist popup built per lap: enabling it instantiates the panel for
 * GameLogic.currentLap, gathers every Toggle beneath it and unticks them all. Once every toggle is
 * ticked it hides itself and raises OnAllCheckboxesChecked. Disabling it forgets the toggles and
 * destroys the panel, so the next showing starts fresh.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SignalsPopup : Popup {
    [SerializeField]
    private List<GameObject> SignalPopups;

    private List<Toggle> checkBoxes = new List<Toggle>();

    private GameObject currentSignalsPanel;

    public System.Action OnAllCheckboxesChecked;

    protected override void OnEnable()
    {
        base.OnEnable();
		LoadActualPopup();
        ResetCheckBoxes();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        checkBoxes.Clear();
		Destroy(currentSignalsPanel);
    }

    private void LoadActualPopup()
    {
		// currentLap indexes SignalPopups directly, so the list needs an entry for every lap that
		// shows this popup.
		currentSignalsPanel = Instantiate(SignalPopups[GameLogic.currentLap]);
		currentSignalsPanel.transform.SetParent(transform, false);
		checkBoxes.AddRange(GetComponentsInChildren<Toggle>());
		foreach(Toggle toggle in checkBoxes)
		{
			toggle.onValueChanged.AddListener(OnTogglePressed);
		}
	}

    private void OnTogglePressed(bool isOn)
    {
        // Any unticked toggle ends the check, so the popup closes only after the last box is
        // ticked.
        foreach(Toggle toggle in checkBoxes)
        {
            if (!toggle.isOn)
            {
                return;
            }
        }
        gameObject.SetActive(false);
        if (OnAllCheckboxesChecked != null)
        {
            OnAllCheckboxesChecked();
        }
    }

    private void ResetCheckBoxes()
    {
        foreach (Toggle toggle in checkBoxes)
        {
            toggle.isOn = false;
        }
    }

}
