/*
 * Static entry point the gameplay scene uses to drive its popups through the instance set in
 * Awake. A callback given to ToggleSignalsPopup runs once, when the popup reports every checkbox
 * ticked, and is then cleared. End-of-lap data goes to EndLapPopup, and goes to the cloud score
 * sender only when the card number is non-empty.
 */
using UnityEngine;

public class GameUI : MonoBehaviour {

	public static GameUI instance;

	public SignalsPopup SignalsPopup;
	[SerializeField]
	private FailMessagePopup FailMessagePopup;
	[SerializeField]
	private EndLapPopup EndLapPopup;       

	private System.Action signalsPopupCallBack;

	public GameManager manager;



	// Use this for initialization
	void Awake()
	{
		instance = this;
		SignalsPopup.OnAllCheckboxesChecked = () => 
		{
			if (signalsPopupCallBack != null)
			{
				signalsPopupCallBack();
				signalsPopupCallBack = null;
			}
		};
	}



	public static void ToggleSignalsPopup(bool isOn, System.Action callBack = null)
	{
		instance.signalsPopupCallBack = callBack;
		instance.SignalsPopup.gameObject.SetActive(isOn);
	}

	public static void ShowMessage(GameLogic.FailReason reason)
	{
		// The coroutine runs on this object because the popup stays inactive until the coroutine
		// activates it.
		instance.StartCoroutine(instance.FailMessagePopup.ShowingMessage(reason));
	}

	public static void ShowEndLapPopup(int lap, float time, int score, string cardNumber, System.Action callBack)
	{
		instance.EndLapPopup.callBack = callBack;
		instance.EndLapPopup.Show(lap, time, score);
		print("Send info to cloud");
		if (cardNumber != string.Empty)
		{
			GSFU_Demo_Utils.SendScoreToCloud(cardNumber, score);
		}
	}




}
