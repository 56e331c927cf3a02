/*
 * Shows the end-of-lap popup with the lap message, formatted time and score. Pressing the
 * next-level button hides it and then runs the callBack that the caller assigned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EndLapPopup : Popup
{
    [SerializeField] private List<string> lapCompleteMessages;
    [SerializeField] private Text Message;
    [SerializeField] private Text TimeText;
    [SerializeField] private Text ScoreText;
    [SerializeField] private Button NextLevel;

    public Action callBack;

    private void Awake()
    {
        NextLevel.onClick.AddListener(() =>
        {
            gameObject.SetActive(false);

            if (callBack != null)
            {
                callBack();
            }
        });
    }

    public void Show(int lap, float time, int score)
    {
        // lap indexes lapCompleteMessages directly, so it must be lower than the list's count.
        Message.text = lapCompleteMessages[lap];
        TimeText.text = Timer.TimeToString(time);
        ScoreText.text = score.ToString();

        gameObject.SetActive(true);
    }
}
